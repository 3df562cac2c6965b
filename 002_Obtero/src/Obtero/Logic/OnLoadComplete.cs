/*
 * Callback signature that receives Metadata and returns nothing.
 */
using Beltelio.Assets;
using Obtero.Models.Data;

namespace Obtero.Logic
{
    public delegate void OnLoadComplete(Metadata metadata);
}
