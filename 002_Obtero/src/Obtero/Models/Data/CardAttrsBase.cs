/*
 * Base for card attributes. By default a card is always usable and has an empty effect
 * description, and subclasses override CanUse with their own checks.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CardAttrsBase : ItemAttrsBase {
		public  CardAttrsBase() {
		}

		public virtual bool CanUse() {
			return true;
		}
		public virtual string effectDesciption {
			get {  return string.Empty; }
		}

		public virtual void Merge(Obtero.Models.Data.ItemAttrsBase data) {
		}
	}
}
