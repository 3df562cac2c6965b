/*
 * Lets a grid element configure itself from login bonus data and a day.
 */
using UnityEngine;
using Obtero.Models.Data;

public interface ILoginBonusGrid
{
    void Setup( LoginBonusLargeData loginBonusData, int day );
}
