/*
 * Builds one selectable team member row and fills it. The nested param wraps a member's minimum
 * data and exposes its fields, and SetUp casts the param it receives to that type to load the face
 * thumbnail and set the name and last-login labels. The list scene makes one param per member and
 * reads its position, rank and login time to sort and filter the rows.
 */
using UnityEngine;
using System;
using static Obtero.Const;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class TeamAdminChangeMemberListItem : FilterableListItem {
	public class TeamMemberListItemParam : FilterableListItemParam {
		private TeamPlayerMinimumData _playerData;

		public TeamMemberListItemParam( TeamPlayerMinimumData playerData, Action<object> onSelect, object val = null ) : base( onSelect, val ) {
			this._playerData = playerData;
			// The fielding position is worked out once here by casting the defence position enum
			// through its underlying value, so later filtering reads this stored value and never
			// recomputes it.
			this.fieldingPositionType = (FieldingPositionType)this.positionType;
		}

		public TeamMemberListItemParam( Action<object> onSelect, object val = null ) : base( onSelect, val ) {
		}

		public long userId {
			get {
				return _playerData.userId;
			}
		}

		public long playerID {
			get {
				return _playerData.id;
			}
		}

		public int avatarID {
			get {
				return _playerData.avatarId;
			}
		}

		public string name {
			get {
				return _playerData.name;
			}
		}

		public DefencePosition positionType {
			get {
				return (DefencePosition)_playerData.positionType;
			}
		}

		public FieldingPositionType fieldingPositionType {
			get;
			private set;
		}

		public DateTime lastLoginTime {
			get {
				return _playerData.lastAccessedAt;
			}
		}

		public int playerRank {
			get {
				return _playerData.rank;
			}
		}
	}

    [SerializeField]
	private UISprite faceSprite;

	[SerializeField]
	private UILabel playerNameLabel;

	[SerializeField]
	private UILabel lastLoginLabel;

	public override void SetUp( ListItemParam listItemParam ) {
		base.SetUp (listItemParam);
		var p = (TeamMemberListItemParam)listItemParam;
        {
            AssetInfo info = AssetInfo.GetListCharaThumbAssetInfo();
            // The sprite loads asynchronously, and MakePixelPerfect runs only when the load
            // succeeds, so a failed load leaves the sprite's size unchanged.
            faceSprite.Show(info.AssetBundleName, info.AssetName, SpriteNameUtil.GetListCharaThumbName(p.avatarID)).OnCompleted(operation => {
                if (operation.Success) {
                    faceSprite.MakePixelPerfect();
                }
            });
        }
        playerNameLabel.text = p.name;
		// The last-login label may be absent from the prefab; without it the row shows only the
		// face and the name.
		if( lastLoginLabel != null) {
			lastLoginLabel.text = Beltelio.Util.DateTimeUtil.ParseToGapString(p.lastLoginTime);
		}
	}
}
