// Stand-in for Unity's ParticleSystem (no particles): keeps play state, time and the module settings the game writes.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public AnimationCurve curve { get; set; }
			public float curveMultiplier { get; set; }
			public MinMaxCurve(float constant) : this() { constantMin = constantMax = constant; }
			public MinMaxCurve(float min, float max) : this() { constantMin = min; constantMax = max; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public Gradient gradient { get; set; }
			public Color color { get; set; }
			public MinMaxGradient(Gradient gradient) : this() { this.gradient = gradient; }
			public MinMaxGradient(Color color) : this() { this.color = color; }
			public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		public struct VelocityOverLifetimeModule
		{
			private readonly ParticleSystem ps;
			internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve x { get { return ps.velocity[0]; } set { ps.velocity[0] = value; } }
			public MinMaxCurve y { get { return ps.velocity[1]; } set { ps.velocity[1] = value; } }
			public MinMaxCurve z { get { return ps.velocity[2]; } set { ps.velocity[2] = value; } }
		}

		public struct ColorOverLifetimeModule
		{
			private readonly ParticleSystem ps;
			internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxGradient color { get { return ps.lifetimeColor; } set { ps.lifetimeColor = value; } }
		}

		public struct TextureSheetAnimationModule
		{
			private readonly ParticleSystem ps;
			internal TextureSheetAnimationModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve frameOverTime { get { return ps.frameOverTime; } set { ps.frameOverTime = value; } }
		}

		private readonly MinMaxCurve[] velocity = new MinMaxCurve[3];
		private MinMaxGradient lifetimeColor;
		private MinMaxCurve frameOverTime;

		public bool isPlaying { get; private set; }
		private float time;
		[System.Obsolete] public float startLifetime { get; set; } = 5f;
		[System.Obsolete] public Color startColor { get; set; } = Color.white;
		public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }
		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
		public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
			if (withChildren)
				foreach (var child in GetComponentsInChildren<ParticleSystem>())
					if (child != this) child.time = restart ? t : child.time + t;
		}
	}

	public class Gradient { }
}
