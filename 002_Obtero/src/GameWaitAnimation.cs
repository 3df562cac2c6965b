/*
 * Shows a sweeping NPC while a game is waiting. Setup chooses the NPC from the game type
 * (interleague types get the alternate one), builds its animation data from master data and places
 * it in the container, and sets the arrow and localized message when both exist. Play installs
 * OnPlay as the NPC callback before starting the sweep, and OnPlay restarts the particle effect.
 * Format clears the callback and releases the NPC.
 */
using UnityEngine;
using Obtero.Models.Data;

public class GameWaitAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    protected UISpriteAnimation _arrow;
    [SerializeField]
    protected UILabel _text;
    [SerializeField]
    protected GameObject _npcContainer;
    [SerializeField]
    protected ParticleSystem _particle;

    protected NpcAvatarAnimation _npc;

    public virtual void Setup(NpcAvatarAnimation npc, Obtero.Models.Data.GameData.GameType gameType){
        _npc = npc;

        var npcId = Obtero.Const.NpcId.SweepingGirl;

        if( gameType.IsInterleagueType() ) {
            npcId = Obtero.Const.NpcId.SweepingGirlHachimaki;
        }

        var npcData = Obtero.Common.MasterDataManager.GetNpc((int)npcId);
        var avatarAnimationData = new Obtero.Models.Data.NpcAvatarAnimationData(npcData);
        _npc.SetUp(avatarAnimationData);

        _npc.transform.parent = _npcContainer.transform;
        _npc.transform.localPosition = Vector3.zero;
        _npc.transform.localScale = Vector3.one;

        if( _arrow != null && _text != null ) {
            _arrow.namePrefix = "btn_go_to_stadium_";
            // The key is built from the lower-cased game type name, so a type named Foo reads
            // "mypage_sweeper_foo_message".
            _text.text = Localization.instance.Get("mypage_sweeper_" + gameType.ToString().ToLower() + "_message");
            _arrow.Reset();
        }
    }

    public override void Format() {
        if (_npc != null) {
            _npc.onPlay = null;
            _npc.Release();
        }
        base.Format();
    }

    public virtual void Play(){
        _npc.onPlay = OnPlay;
        _npc.Play(NpcAvatarAnimation.AnimationName.Sweeping);
    }

    protected virtual void OnPlay() {
        if( _particle != null ){
            // Stopping before playing restarts the effect from the start even while it is still
            // emitting.
            _particle.Stop();
            _particle.Play();
        }
    }
}
