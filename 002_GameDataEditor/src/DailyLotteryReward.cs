/// <summary>
/// The daily lottery's reward already won: HasGotRewardIndex is the repeatbility key of that
/// reward, which the wheel then lands on again; -1 while there is none.
/// </summary>
public static class DailyLotteryReward
{
	public static int HasGotRewardIndex = -1;
}
