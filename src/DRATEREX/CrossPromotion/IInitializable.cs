namespace DRATEREX.CrossPromotion
{
	/// <summary>
	/// This has the same shape as DRATEREX.Base.IDPBaseInitializable, yet it is a separate
	/// interface.
	/// </summary>
	public interface IInitializable
	{
		void Initialize ();
	}
}
