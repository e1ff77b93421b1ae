using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartupTests
	{
		[Fact]
		public void LoadingSceneStartsTheMasterManagerAndStreamsMain()
		{
			Start.Game();
			GameHost.Wait(60);

			Assert.NotNull(cMasterManager.GetInstance());
			Assert.Equal(cMasterManager.eQuality.MEDIUM, cMasterManager.GetInstance().GetQualityLevel());
			Assert.Equal((int)cMasterManager.eQuality.MEDIUM, PlayerPrefs.GetInt("prefs_key_quality_level"));
			Assert.True(PlayerPrefs.HasKey("RateMeStatus") || PlayerPrefs.HasKey("RateMeLastAsked"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
