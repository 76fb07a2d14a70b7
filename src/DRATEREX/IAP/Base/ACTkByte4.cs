/*
 * Serializable struct holding four separate byte fields, b1 to b4.
 */
using System;

namespace DRATEREX.IAP.Base
{
	[Serializable]
	public struct ACTkByte4
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
	}	
}
