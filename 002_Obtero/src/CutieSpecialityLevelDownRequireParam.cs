/*
 * Shows one ability's required range for a speciality and, when the cutie's current value lies
 * inside that range, how far the value would have to move to leave it. Setup fills the sprites and
 * numbers, chooses which of two roots is active, and sets isDirty. Update then lays out the
 * shortage row's text, max and min parts side by side and shrinks the row to fit _maxWidth.
 * abilityType must be assigned before Setup, because Setup reads it for the icons and values.
 * isOutOfRange reports the outcome to the owning scene.
 */
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

// 対象のスペシャリティで必要になる数値のコンポーネント
public class CutieSpecialityLevelDownRequireParam : MonoBehaviour {
  [SerializeField] private UISprite _icon;
  [SerializeField] private UISprite _labelSprite;
  [SerializeField] private NumberImage _minValue;
  [SerializeField] private NumberImage _minValueBorder;
  [SerializeField] private NumberImage _maxValue;
  [SerializeField] private NumberImage _maxValueBorder;
  [SerializeField] private GameObject _enoughRoot;
  [SerializeField] private GameObject _shortageRoot;
	/// <summary>
	/// Width limit, in local units, for the laid-out shortage row; wider content is scaled down on
	/// x in Update.
	/// </summary>
	[SerializeField] private float _maxWidth = 168;
  [SerializeField] private Obtero.Const.CutieAbilityType _abilityType = Obtero.Const.CutieAbilityType.Vitality;
  [SerializeField] private BoxCollider _textRoot;
  [SerializeField] private BoxCollider _minRoot;
  [SerializeField] private BoxCollider _maxRoot;
  [SerializeField] private NumberImage _diffMinValue;
  [SerializeField] private NumberImage _diffMinValueBorder;
  [SerializeField] private NumberImage _diffMaxValue;
  [SerializeField] private NumberImage _diffMaxValueBorder;

  private UserCutieLargeData _userCutieData;
  private SpecialityData _speciality;
  private bool isDirty = false;

  private DynamicCollider _dynamicColliderMinRoot;
  private DynamicCollider _dynamicColliderMaxRoot;

  public Obtero.Const.CutieAbilityType abilityType { set { _abilityType = value; } }

  /// <summary>
  /// True when the enough root is active, which Setup does only when the ability value lies outside
  /// [min, max]; it reflects the state left by the last Setup.
  /// </summary>
  public bool isOutOfRange {
    get {
      return _enoughRoot.gameObject.activeSelf;
    }
  }

  public void Setup(UserCutieLargeData userCutieData, SpecialityData speciality) {
    _userCutieData = userCutieData;
    _speciality = speciality;
    // With no speciality nothing is updated, and isDirty keeps its previous value.
    if (_speciality == null) return;
    _icon.spriteName = _abilityType.GetIconSpriteName();
    _labelSprite.spriteName = _abilityType.GetLabelSpriteName();
    var min = _speciality.GetMinValue(_abilityType);
    var max = _speciality.GetMaxValue(_abilityType);
    _minValue.number = _minValueBorder.number = min;
    _maxValue.number = _maxValueBorder.number = max;
    if (_userCutieData != null) {
      var value = 0;
      if (_userCutieData != null) {
        value = _userCutieData.GetAbilityValue(_abilityType);
      }
      // Inside the inclusive range the shortage row is shown. Example: min 10, max 50 and value 30
      // give a max diff of 50 - 30 + 1 = 21 and a min diff of 10 - 30 - 1 = -21, the steps needed
      // to pass each bound.
      if (min <= value && value <= max) {
        _enoughRoot.SetActive(false);
        _shortageRoot.SetActive(true);
        // 最大値の超過
        {
          var diff = max - value + 1;
          _diffMaxValue.number = _diffMaxValueBorder.number = diff;
          _diffMaxValue.color = Color.red;
          _dynamicColliderMaxRoot = _maxRoot.gameObject.AddComponent<DynamicCollider>();
          _dynamicColliderMaxRoot.target = _maxRoot.transform;
          _dynamicColliderMaxRoot.auto = true;
          _dynamicColliderMaxRoot.runOnlyOnce = true;
        }
        // 下限値の超過
        if (0 < min) {
          _minRoot.gameObject.SetActive(true);
          _diffMinValue.gameObject.SetActive(true);
          _diffMinValueBorder.gameObject.SetActive(true);
          var diff = min - value - 1;
          _diffMinValue.number = _diffMinValueBorder.number = diff;
          _diffMinValue.color = Color.blue;
          _dynamicColliderMinRoot = _minRoot.gameObject.AddComponent<DynamicCollider>();
          _dynamicColliderMinRoot.target = _minRoot.transform;
          _dynamicColliderMinRoot.auto = true;
          _dynamicColliderMinRoot.runOnlyOnce = true;
        } else {
          _minRoot.gameObject.SetActive(false);
          _diffMinValue.gameObject.SetActive(false);
          _diffMinValueBorder.gameObject.SetActive(false);
        }
      } else {
        _enoughRoot.SetActive(true);
        _shortageRoot.SetActive(false);
      }
    }
    else {
      // ユーザデータがなければ両方非表示
      _enoughRoot.SetActive(false);
      _shortageRoot.SetActive(false);
    }
    isDirty = true;
  }

  public void Update() {
    if (!isDirty) return;
    // コライダーのサイズ確定後にレイアウトする
    if (_shortageRoot.gameObject.activeInHierarchy && _dynamicColliderMinRoot == null && _dynamicColliderMaxRoot == null) {
      var maxWidth = _maxRoot.gameObject.activeInHierarchy ? _maxRoot.size.x : 0;
      var minWidth = _minRoot.gameObject.activeInHierarchy ? _minRoot.size.x : 0;
      var textWidth = _textRoot.size.x;
      // Total width sums the visible parts. Example: max 60, min 40 and text 100 give 200, and
      // with _maxWidth 168 the row is scaled by 168 / 200 = 0.84 on x.
      var width = maxWidth + minWidth + textWidth;
      // With a min part, the max part stays at the origin, the min part sits half of both widths
      // to its right, and the text moves left by half the max width.
      if (_minRoot.gameObject.activeInHierarchy) {
        _maxRoot.transform.localPosition = Vector3.zero;
        _minRoot.transform.localPosition = new Vector3((maxWidth + minWidth) / 2, 0, 0);
        _textRoot.transform.localPosition = new Vector3(-(maxWidth / 2), 0, 0);
      } else {
        _maxRoot.transform.localPosition = new Vector3(maxWidth / 2, 0, 0);
        _textRoot.transform.localPosition = Vector3.zero;
      }
      // 幅が足りない場合は縮小する
      if (width > _maxWidth) {
        var scale = _maxWidth / width;
        _shortageRoot.transform.localScale = new Vector3(scale, 1, 0);
      } else {
        _shortageRoot.transform.localScale = new Vector3(1, 1, 0);
      }
      isDirty = false;
    }
  }
}
