/*
 * Shows a player's name on a label and toggles its object; Setup logs an error and leaves the
 * label unchanged when given null data, and Show ignores isImmediate.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models;
using Obtero.Models.Data;

public class TeamShowdownPlayerInfoDisplay : BaseScript
{
    [SerializeField] UILabel _name;

    public void Setup(ShowdownPlayerData playerData)
    {
        if (playerData == null)
        {
            Debug.LogError("playerData is null");
            return;
        }
        _name.text = playerData.name;
    }

    public void Show(bool isImmediate = false)
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
