using Xunit;
public class SmokeTests : GameTest
{
	[Fact]
	public void RunnerRuns()
	{
		Assert.Equal(MonsterRunner.MonsterCharacterState.Running, StartRunning().CurrentState);
	}
}
