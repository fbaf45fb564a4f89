using Microsoft.Xna.Framework;
namespace BelreRo
{
	/// <summary>
	/// None: the modifier runs once, then the AnimationEngine completes and drops it.
	/// Reverse: it swaps direction each time its duration ends and runs until removed.
	/// </summary>
	public enum ModifyerEffects
	{
		None,
		Reverse
	}
}

namespace BelreRo.Modifyers
{
	/// <summary>
	/// Tweens one property of a TextAnimation from the value it has when the delay ends to the
	/// target value. Times are in milliseconds.
	/// </summary>
	public class BaseModifyer
	{
		public TextAnimation Parent;
		private float Delay;
		public float Duration;
		/// <summary>
		/// Milliseconds run since the delay ended, so a delayed one-shot is not completed early.
		/// </summary>
		public float LifeTime = 0f;
		public ModifyerEffects Effect;
		private bool Started = false;
		private bool Backwards = false;
		
		public BaseModifyer(TextAnimation target,float delay,float duration,ModifyerEffects effect)
		{
			this.Parent = target;
			this.Delay = delay;
			this.Duration = duration;
			this.Effect = effect;
		}
		
		public void Update(float dt)
		{
			if (Delay > 0)
			{
				Delay -= dt;
				return;
			}
			if (!Started)
			{
				Start();
				Started = true;
			}
			LifeTime += dt;
			if (Effect == ModifyerEffects.Reverse && LifeTime >= Duration)
			{
				LifeTime -= Duration;
				Backwards = !Backwards;
			}
			float amount = 1f;
			if (Duration > 0)
			{
				amount = MathHelper.Clamp(LifeTime / Duration,0f,1f);
			}
			if (Backwards)
			{
				amount = 1f - amount;
			}
			Apply(amount);
		}
		
		/// <summary>
		/// Snaps the property to the target value.
		/// </summary>
		public void Compleate()
		{
			if (!Started)
			{
				Start();
				Started = true;
			}
			Apply(1f);
		}
		
		/// <summary>
		/// Records the start values.
		/// </summary>
		protected virtual void Start()
		{}
		
		/// <summary>
		/// Sets the property to the start value moved by amount (0 to 1) towards the target.
		/// </summary>
		protected virtual void Apply(float amount)
		{}
	}
	
	public class ModifyerMovement : BaseModifyer
	{
		private Vector2 From;
		private Vector2 To;
		
		public ModifyerMovement(TextAnimation target,Vector2 topos,float delay,float duration,ModifyerEffects effect)
			: base(target,delay,duration,effect)
		{
			this.To = topos;
		}
		
		protected override void Start()
		{
			From = Parent._Pos;
		}
		
		protected override void Apply(float amount)
		{
			Parent._Pos = Vector2.Lerp(From,To,amount);
		}
	}
	
	/// <summary>
	/// Turns every letter about its own centre.
	/// </summary>
	public class ModifyerRotation : BaseModifyer
	{
		private float[] From;
		private float To;
		
		public ModifyerRotation(TextAnimation target,float torot,float delay,float duration,ModifyerEffects effect)
			: base(target,delay,duration,effect)
		{
			this.To = torot;
		}
		
		protected override void Start()
		{
			From = new float[Parent._Text_Animation.Length];
			for (int i = 0; i < From.Length; i++)
			{
				From[i] = Parent._Text_Animation[i]._Rot;
			}
		}
		
		protected override void Apply(float amount)
		{
			for (int i = 0; i < From.Length; i++)
			{
				Parent._Text_Animation[i]._Rot = MathHelper.Lerp(From[i],To,amount);
			}
		}
	}
	
	public class ModifyerColor : BaseModifyer
	{
		private Color[] From;
		private Color To;
		
		public ModifyerColor(TextAnimation target,Color tocolour,float delay,float duration,ModifyerEffects effect)
			: base(target,delay,duration,effect)
		{
			this.To = tocolour;
		}
		
		protected override void Start()
		{
			From = new Color[Parent._Text_Animation.Length];
			for (int i = 0; i < From.Length; i++)
			{
				From[i] = Parent._Text_Animation[i].Colour;
			}
		}
		
		protected override void Apply(float amount)
		{
			for (int i = 0; i < From.Length; i++)
			{
				Parent._Text_Animation[i].Colour = Color.Lerp(From[i],To,amount);
			}
		}
	}
	
	public class ModifyerScale : BaseModifyer
	{
		private float[] From;
		private float To;
		
		public ModifyerScale(TextAnimation target,float toscale,float delay,float duration,ModifyerEffects effect)
			: base(target,delay,duration,effect)
		{
			this.To = toscale;
		}
		
		protected override void Start()
		{
			From = new float[Parent._Text_Animation.Length];
			for (int i = 0; i < From.Length; i++)
			{
				From[i] = Parent._Text_Animation[i].Scale;
			}
		}
		
		protected override void Apply(float amount)
		{
			for (int i = 0; i < From.Length; i++)
			{
				Parent._Text_Animation[i].Scale = MathHelper.Lerp(From[i],To,amount);
			}
		}
	}
}
