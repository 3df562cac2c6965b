/*
 * Three possible finish outcomes: SUCCESS, ERROR, or NONE.
 */
namespace Obtero.Common
{
    public enum FinishCondition
    {
        SUCCESS, ERROR, NONE
    }
}
