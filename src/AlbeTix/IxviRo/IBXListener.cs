/*
 * Callback contract of five no-argument methods, one for each kind of closed ad.
 */
namespace AlbeTix.IxviRo
{
	public interface IBXListener
	{
		void onAdLoadClosed();
		void onAdWinClosed();
		void onAdLoseClosed();
		void onAdExitClosed();
		void onAdRewardedClosed();
	}
}
