/*
 * Shows at most one classroom prop under the cutie: one book, a stack of books, or makeup. Both
 * the itemType setter and Setup go through SetItem, which hides all three before turning on the
 * chosen one, so None leaves all of them hidden.
 */
using UnityEngine;

public class CutieClassRoomItem : MonoBehaviour
{
	[SerializeField]
	private Transform _book = null;
	[SerializeField]
	private Transform _books = null;
	[SerializeField]
	private Transform _makeup = null;

	public enum ItemType
	{
		Books,
		Book,
		Makeup,
		None,
	}

	private ItemType _itemType;
	public ItemType itemType
	{
		get { return _itemType; }
		set
		{
			_itemType = value;
			SetItem(_itemType);
		}
	}

	/// <summary>
	/// Maps exact animation names: "StudyGood" to Books, "StudyBad" to Book, either Charm name to
	/// Makeup, and anything else to None.
	/// </summary>
	public void Setup(string animationName)
	{
		if (animationName == "StudyGood")
		{
			SetItem(ItemType.Books);
		}
		else if (animationName == "StudyBad")
		{
			SetItem(ItemType.Book);
		}
		else if (animationName == "CharmGood" || 
				 animationName == "CharmBad")
		{
			SetItem(ItemType.Makeup);
		}
		else
		{
			SetItem(ItemType.None);
		}
	}

	private void SetItem(ItemType type)
	{
		_book.gameObject.SetActive(false);
		_books.gameObject.SetActive(false);
		_makeup.gameObject.SetActive(false);
		_itemType = type;

		switch (_itemType)
		{
			case ItemType.Book:
			{
				_book.gameObject.SetActive(true);
				break;
			}
			case ItemType.Books:
			{
				_books.gameObject.SetActive(true);
				break;
			}
			case ItemType.Makeup:
			{
				_makeup.gameObject.SetActive(true);
				break;
			}
		}
	}
}
