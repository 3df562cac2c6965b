/*
 * Holds a full mail record, adding the body and team to the summary fields it inherits. Merge
 * refreshes the inherited summary part in place from a lighter record.
 */
using System;
using Beltelio.Util;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMailLargeData : UserMailMinimumData
    {
        public UserMailLargeData()
        {
        }

        [JsonProperty("body")]
        public string body;

        [JsonProperty("team")]
        public TeamMinimumData team;

        /// <summary>
        /// Copies the inherited fields from data. body and team are never touched, so they keep
        /// whatever this instance already held.
        /// </summary>
        public virtual void Merge(UserMailMinimumData data)
        {
            id = data.id;
            createdAt = data.createdAt;
            updatedAt = data.updatedAt;
            userId = data.userId;
            mailId = data.mailId;
            senderId = data.senderId;
            categoryType = data.categoryType;
            characterType = data.characterType;
            characterId = data.characterId;
            subject = data.subject;
            senderName = data.senderName;
            attrs = data.attrs;
            seqNumber = data.seqNumber;
            categorySeqNumber = data.categorySeqNumber;
            viewType = data.viewType;
        }
    }
}
