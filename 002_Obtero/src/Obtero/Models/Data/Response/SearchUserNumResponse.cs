/*
 * Holds a teams list of TeamResponse entries, using the property name as the JSON key.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
    public class SearchUserNumResponse
    {
        public List<TeamResponse> teams { get; set; }
    }
}
