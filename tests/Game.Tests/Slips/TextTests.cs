using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Slips
{
	/// <summary>Player names cut to fit the map and leaderboards.</summary>
	public class TextTests : GameTest
	{
		[Fact]
		public void ALongNameWithoutSpacesIsCutToEightLetters()
		{
			var name = Engine.CreateSceneObject("Name", typeof(Text), typeof(TruncateName)).GetComponent<TruncateName>();

			name.SetText("Christopher");

			Assert.Equal("Christop", name.Get());
		}
	}
}
