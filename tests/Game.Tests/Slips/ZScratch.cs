using System.IO;
using UnityEngine.Host;
using Xunit;

namespace Slips
{
	public class ZScratch2 : GameTest
	{
		[Fact]
		public void B() { Boot(); 
			string power = SpriteLoader.Instance.effects.PowerMapButton.name;
			var plain = Engine.CreateSceneObject<SelectLevel>("Level5");
			File.WriteAllText("/tmp/slips-boot3.log", Log); 
			plain.SetLevel(5);
		}
	}
}
