using UnityEngine;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// スキルブックのダイアログウィンドウ
/// </summary>
public class SkillBookDialogWindow : SkillBookDialogWindowBase { }
