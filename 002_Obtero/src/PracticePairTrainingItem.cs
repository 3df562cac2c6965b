/*
 * List row for one pair-training partner. SetUp writes the partner's name, friendship and bonus
 * and always starts the row unselected. A click only reports the row's index through the onSelect
 * callback, so the owning screen decides the selection and calls Select back.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;
using Beltelio;
using Obtero.Models.State;
using Obtero.Service;

public class PracticePairTrainingItem : PlayerFaceListItemBase
{

    /// <summary>
    /// The base value is null, so the partner data lives in its own field. The index is what
    /// OnClick reports.
    /// </summary>
    public class PairParam : ListItemParam
    {
        public int index;
        public PairTrainingPlayerData player;
        public PairParam(int index, PairTrainingPlayerData player, Action<object> onSelect)
            : base(null, onSelect)
        {
            this.index = index;
            this.player = player;
        }
    }


    public override PlayerAvatarAnimationData avatarAnimationData
    {
        get
        {
            // Built from the partner stored by SetUp, so this is only usable after SetUp has run.
            return PlayerAvatarAnimationData.Create(_pairParam.player, PlayerAvatarAnimationData.CostumeType.Normal);
        }
    }

    [SerializeField]
    private UILabel _userName;

    [SerializeField]
    private NumberImage _friendship;

    [SerializeField]
    private NumberImage _bonus;

    [SerializeField]
    GameObject _selectMark;

    [SerializeField]
    UISprite _background;

    PairParam _pairParam;

    /// <summary>
    /// Both colors are resolved once per instance, when its fields are initialized.
    /// </summary>
    readonly Color _normalColor = ColorSelector.GetColorByName("bg_practice_facility_list_item_non_select");

    readonly Color _selectColor = ColorSelector.GetColorByName("bg_practice_facility_list_item_select");
        

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // The parameter must be a PairParam; any other ListItemParam makes this cast throw
        // InvalidCastException.
        this._pairParam = (PairParam)listItemParam;
        PairTrainingPlayerData playerData = this._pairParam.player;
        this._userName.text = playerData.name;
        this._friendship.number = playerData.friendship;
        // Shows the gauge percent above 100: abilityGaugePercent 120 shows 20, and 100 shows 0.
        this._bonus.number = playerData.abilityGaugePercent - 100;
        // Every setup resets the row to unselected; the scene reselects the saved index afterwards
        // in StartScene.
        Select(false);
    }


    public void Select(bool isSelect)
    {
        this._selectMark.SetActive(isSelect);
        _background.color = isSelect ? _selectColor : _normalColor;
    }


    public override void OnClick()
    {
        // Sends back only the row's own index, boxed as object, which OnPairPlayerSelect casts
        // back to int.
        if (this._pairParam != null && this._pairParam.onSelect != null)
        {
            this._pairParam.onSelect(this._pairParam.index);
        }
    }

}
