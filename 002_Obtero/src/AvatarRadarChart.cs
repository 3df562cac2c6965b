/*
 * Labels a radar chart by naming each label sprite, in list order, "radar_text_" plus
 * ToSnakeString of the position's matching ability type.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;
using static Obtero.Const;

public class AvatarRadarChart : BaseScript {
    public List<UISprite> labelSprites;
    public RadarChart maxRadarChart;
    public RadarChart minRadarChart;

    public void SetUp(AvatarData avatar, FieldingPositionType position, int maxValue) {
        int i = 0;
        // labelSprites needs at least as many entries as the position has ability types, or the
        // indexing throws.
        foreach (var at in position.GetAbilityTypeList()) {
            var sprite = labelSprites[i++];
            sprite.spriteName = "radar_text_" + at.ToSnakeString();
        }
    }
}
