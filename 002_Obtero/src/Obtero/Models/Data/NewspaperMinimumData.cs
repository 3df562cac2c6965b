/*
 * Carries only the image name of a newspaper, read from the "image_name" JSON key.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class NewspaperMinimumData : AbstractEntity {
        [JsonProperty("image_name")]
        public string imageName;

        public NewspaperMinimumData()
        {
        }
    }
}
