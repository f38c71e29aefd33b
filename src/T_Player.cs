/*
 * Serializable player record sent inside match notices, holding identity fields and a card
 * collection.
 */
using System;
using System.Collections.Generic;

namespace Common.Models{
	[Serializable]
	public class T_Player {

		#region fields
		private int _playerId;
		private String _playerName;
		private int _curTeamId;
		private ICollection<T_Card> _cards;
		#endregion

		#region constructors

		public T_Player(){
            // Filling Cards with an empty List means a freshly built player serializes with an
            // empty collection rather than null.
            Cards = new List<T_Card>();
		}

		#endregion

		#region properties

		public virtual ICollection<T_Card> Cards
		{
			set { _cards = value; }
		}
		#endregion

	}
}
