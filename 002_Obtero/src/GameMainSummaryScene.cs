/*
 * Holds three scene objects assigned in the Inspector (the summary root, the UI root and
 * `_liningupRoot`) and exposes them as read-only properties, with no logic of its own.
 */
using DG.Tweening;
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class GameMainSummaryScene : SceneRoot
{
    [SerializeField]
    private GameSummaryRoot _summaryRoot;
    public GameSummaryRoot summaryRoot { get { return _summaryRoot; } }

    [SerializeField]
    private UIRoot _uiRoot;
    public UIRoot uiRoot { get { return _uiRoot; } }

    [SerializeField]
    private GameObject _liningupRoot;
    public GameObject liningupRoot { get { return _liningupRoot; } }
}
