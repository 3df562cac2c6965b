/*
 * Base for detail headers; SubjectItemDetail shows one and calls SetUp with the item.
 */
using Obtero.Models.Data;
using UnityEngine;

public abstract class SubjectItemDetailHeaderBase : MonoBehaviour
{
    abstract public void SetUp(SubjectItemDataBase data);

    
}
