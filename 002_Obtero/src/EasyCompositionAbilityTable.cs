/*
 * Fills a fixed list of ability cells from ability and value pairs, picking the number colour by
 * whether the values are base or added. It also tints every cell at once through color.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

public class EasyCompositionAbilityTable : MonoBehaviour
{
    [SerializeField]
    private List<EasyCompositionAbilityCell> _cellList = new List<EasyCompositionAbilityCell>();

    public Color color
    {
        set
        {
            foreach (var cell in this._cellList)
            {
                cell.color = value;
            }
        }
    }

    public void Setup(bool isBase, KeyValuePair<AbilityType, int>[] abilities)
    {
        // ラベル色
        Color labelColor = Color.white;

        if (isBase)
        {
            labelColor = ColorSelector.GetColorByName("txt_zero_param_extension_item");
        }
        else
        {
            labelColor = ColorSelector.GetColorByName("txt_plus_param_extension_item");
        }

        // データ上の配列の数とセルの数でループ
        for (int i = 0; i < abilities.Length && i < this._cellList.Count; ++i)
        {
            EasyCompositionAbilityCell cell = this._cellList[i];
            cell.Setup(labelColor, !isBase, abilities[i].Key, abilities[i].Value);
        }
    }
}
