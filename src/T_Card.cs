/*
 * Serializable card record held in a T_Player's card collection.
 */
using System;

namespace Common.Models{
	[Serializable]
	public class T_Card {

		#region fields

		private int _cardId;
		private int _playerId;
		private int _unitIdx;
		private int _posIdx;
		private T_Player _T_Player;
		#endregion

		#region constructors

		public T_Card(){
		}

		#endregion

		#region properties

		public int CardId
		{
			set { _cardId = value; }
		}

		public int UnitIdx
		{
			set { _unitIdx = value; }
		}

		/// <summary>
		/// PosIdx is the only property that can be read back. CardId and UnitIdx are write-only,
		/// and the other fields have no accessors.
		/// </summary>
		public int PosIdx {
			get{ return _posIdx; }
			set{ _posIdx = value; }
		}

		#endregion

	}
}
