/*
 * Describes the backend call to team/appeal_board/register, sent with POST, and it reports that no
 * signature is needed. Its key table is built once and then reused, and it marks all four of its
 * keys Required: session, play_style, talk_type and appeal.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    public class TeamAppealBoardRegisterRequest : AbstractRequest
    {
        /// <summary>
        /// Null until parameterKeys is first read.
        /// </summary>
        private Dictionary<String, AbstractRequest.Requirement> _parameterKeys;

        public TeamAppealBoardRegisterRequest() : base()
        {
        }

        public override string path
        {
            get
            {
                return "team/appeal_board/register";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<String, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // After the first read the same dictionary comes back each time, so it holds four
                // entries whether the property is read once or many times.
                if(_parameterKeys != null) {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<String, AbstractRequest.Requirement>();
                _parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("play_style", AbstractRequest.Requirement.Required);
                _parameterKeys.Add("talk_type", AbstractRequest.Requirement.Required);
                // The list_info call shares session, play_style and talk_type with this one. This
                // table has a Required appeal in place of that call's Optional block_id.
                _parameterKeys.Add("appeal", AbstractRequest.Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}
