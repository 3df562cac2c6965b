/*
 * Carries the team, prefecture, password, farm choice and earlier answers entered during
 * registration, plus the prefecture list scroll position, across screens.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.State
{
    public class RegisterState : IBaseState
    {
        /// <summary>
        /// Starts at zero until a screen stores a position.
        /// </summary>
        private Vector2 _prefectureListScrollValue = Vector2.zero;

        public RegisterState() : base()
        {
        }

        public TeamLargeData team { get; set; }
        public PrefectureData prefecture { get; set; }
        public string password { get; set; }
        public bool selectedFarm { get; set; }

        public List<int> oldAnswers { get; set; }
        public Vector2 prefectureListScrollValue
        {
            get { return _prefectureListScrollValue; }
            set { _prefectureListScrollValue = value; }
        }
    }
}
