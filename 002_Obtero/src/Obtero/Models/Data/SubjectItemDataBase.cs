/*
 * Base type for a single notification entry. Init fills the shared fields and resets the sender
 * id, text and team name. Subclasses can then set those fields through their protected setters and
 * pick a view type from a character type. The read state starts from a bool and can only move from
 * unread to read through SetAlreadyRead.
 */
namespace Obtero.Models.Data{
	
	/// <summary>
	/// 通知送信機能個別データ。
	/// </summary>
	public abstract class SubjectItemDataBase {
		/// <summary>
		/// 継承クラスにてごとに以下の値を起点に表示タイプを追加可能
		/// </summary>
		private const int OFFSET_CUSTOM_VIEW_TYPE = 3;
		
		// 表示タイプ
		public enum ViewType : int {
			None = 0,
			Avatar = 1,
			Cutie = 2,
			Other = 3,
			Apology = 4,
			Sent = 5,
			Producer = 6,
		}
		
		public int seqId { get; private set; }
		public Const.ReadFlag alreadyRead { get; private set; }
		public System.DateTime receiveTime { get; private set; }
		public Const.CharacterType characterType { get; private set; }
		public int characterId { get; private set; }
		public long senderId { get; protected set; }
		public string senderName { get; private set; }
		public string teamName { get; protected set; }
		public string subject { get; private set; }
		public string text { get; protected set; }
		public ViewType viewType { get; private set; }
		public string imageName { get; protected set; }
		public string label { get; protected set; }
		
		protected SubjectItemDataBase() {}
				
		/// <summary>
		/// Init overwrites senderId with 0 and text and teamName with empty strings. A subclass
		/// must set those protected fields after calling Init, not before. The caption argument is
		/// stored as label.
		/// </summary>
		public void Init(	int seqId, bool isAlreadyRead, System.DateTime receiveTime
						,	Const.CharacterType characterType, int characterId, string senderName 
						,	string subject, ViewType viewType, string imageName = null, string caption = null) {
			
			this.seqId			= seqId;
			// Maps the bool onto the ReadFlag enum that IsUnread compares against.
			this.alreadyRead	= isAlreadyRead ? Const.ReadFlag.AlreadyRead : Const.ReadFlag.Unread;
			this.receiveTime	= receiveTime;
			this.characterType	= characterType;
			this.characterId	= characterId;
			this.senderId		= 0;
			this.senderName		= senderName;
			this.subject		= subject;
			this.text			= string.Empty;
			this.viewType		= viewType;
			this.teamName		= string.Empty;
			this.imageName		= imageName;
			this.label			= caption;
			
		}
		
		public bool IsUnread() {
			return alreadyRead == Const.ReadFlag.Unread;
		}
		
		/// <summary>
		/// Virtual so subclasses can add work. The class offers no way to return an entry to
		/// unread.
		/// </summary>
		public virtual void SetAlreadyRead() {
			
			alreadyRead = Const.ReadFlag.AlreadyRead;
			
		}
		
		/// <summary>
		/// MyAvatar and Avatar both map to Avatar, and Cutie maps to Cutie. Every other character
		/// type maps to Other.
		/// </summary>
		protected ViewType GetViewTypeByCharacterType(Const.CharacterType characterType) {
			
			switch(characterType) {
			case Const.CharacterType.MyAvatar:
			case Const.CharacterType.Avatar:
				return ViewType.Avatar;
				
			case Const.CharacterType.Cutie:
				return ViewType.Cutie;
				
			default:
				return ViewType.Other;
			}
		}
		
	}
	
}
