/*
 * Splits a string into separately drawable glyphs and draws them every frame, each with its own
 * offset, rotation, scale and colour. TextAnimation measures each character once, when it is
 * constructed. AnimationEngine holds a list of these animations and a list of modifiers, and each
 * modifier is tied to one animation through its Parent field. Update advances every modifier by dt
 * and drops the finished ones. Render then draws every glyph of every animation, so the per-glyph
 * fields it reads are the state that modifiers and callers change between frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace BelreRo
{
	public class TextAnimation
	{
		public string _Text;
		public SpriteFont Font;
		public Vector2 _Pos;
		public TextAnimationUnit[] _Text_Animation;
		
		
		/// <summary>
		/// Per-glyph draw state that Render reads each frame; the constructor starts every glyph
		/// unrotated, at scale 1 and opaque white.
		/// </summary>
		public struct TextAnimationUnit
		{
			public char Letter;
			public Vector2 _Pos_Off_Set;
			public float _Rot;
			public Vector2 center;
			public float Scale;
			public Color Colour;
			public TextAnimationUnit(char text,Vector2 offset,Vector2 cent)
			{
				this.Letter = text;
				this._Pos_Off_Set = offset;
				this._Rot = 0f;
				this.center = cent;
				this.Scale = 1f;
				this.Colour = new Color(255,255,255,255);
			}
		}
		
public		TextAnimation(SpriteFont GameFont,string text,Vector2 StartPos)
		{
			this._Pos = StartPos;
			this._Text = text;
			this.Font = GameFont;
			this._Text_Animation = new TextAnimationUnit[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
			// The offset is the width of the text before this glyph plus half the glyph's size,
			// and center is that same half size used as the draw origin, so rotation and scale
			// pivot on the glyph's middle while its unrotated top-left stays at the prefix width;
			// with prefix width 20 and glyph size (10,16), offset is (25,8), origin (5,8),
			// top-left (20,0).
			_Text_Animation[i] = new TextAnimationUnit(text[i],new Vector2(Font.MeasureString(text.Substring(0,i)).X,0)+ Font.MeasureString(text[i].ToString())/2,Font.MeasureString(text[i].ToString())/2);
			
			// An 'i' is moved 2 pixels right after its offset is computed; its origin is
			// unchanged.
			if (this._Text_Animation[i].Letter == 'i')
			{
			_Text_Animation[i]._Pos_Off_Set.X +=2;
				
			}
			}
		}
		
		
	}
	
	public class AnimationEngine
	{
		
		private List<TextAnimation> Text_Animations = new List<TextAnimation>();
		
		private List<Modifyers.BaseModifyer> Modifyers = new List<Modifyers.BaseModifyer>();
		private bool Shadow = true;
		
		public AnimationEngine()
		{}
		
		public void Add(TextAnimation ani)
		{
			this.Text_Animations.Add(ani);
		}
		
		public void Add(Modifyers.BaseModifyer Mod)
		{
			this.Modifyers.Add(Mod);
		}
		
		/// <summary>
		/// Matches by reference and stops at the first hit; if ani is not in the list nothing
		/// changes.
		/// </summary>
		public void SetPos(TextAnimation ani,Vector2 Pos)
		{
			for (int i = 0; i < Text_Animations.Count; i++)
			{
				if (Text_Animations[i] == ani)
				{
					this.Text_Animations[i]._Pos = Pos;
					return;
				}
			}
		}
		
		/// <summary>
		/// Repeats passes until one removes nothing, then drops the animation itself; RemoveMods
		/// does the same but keeps the animation.
		/// </summary>
		public void Remove(TextAnimation ani)
		{
			bool run = true;
			while(run)
			{
				run = false;
				for (int i = 0; i < this.Modifyers.Count; i++)
				{
					if (this.Modifyers[i].Parent == ani)
					{
						this.Modifyers.Remove(this.Modifyers[i]);
						run = true;
					}
				}
			}
			
			Text_Animations.Remove(ani);
		}
		
		public void RemoveMods(TextAnimation ani)
		{
			bool run = true;
			while(run)
			{
				run = false;
				for (int i = 0; i < this.Modifyers.Count; i++)
				{
					if (this.Modifyers[i].Parent == ani)
					{
						this.Modifyers.Remove(this.Modifyers[i]);
						run = true;
					}
				}
			}
		}
		
		public void ClearAllMods()
		{
			this.Modifyers.Clear();
		}
		
		public void ClearAllAni()
		{
			Text_Animations.Clear();
		}
		
		public void Update(float dt)
		{
			for (int i = 0; i < this.Modifyers.Count; i++)
			{
				this.Modifyers[i].Update(dt);
				// Only modifiers whose LifeTime has reached Duration and whose Effect is
				// ModifyerEffects.None are completed and removed; the others stay in the list.
				if (this.Modifyers[i].LifeTime >= this.Modifyers[i].Duration && this.Modifyers[i].Effect == ModifyerEffects.None)
				{
					this.Modifyers[i].Compleate();
					this.Modifyers.Remove(this.Modifyers[i]);
					// Steps back so the element that shifted into slot i is not skipped.
					i--;
				}
			}
		}
		
		public void Render(ref SpriteBatch sb)
		{
			foreach (TextAnimation an in this.Text_Animations)
			{
				// Loops over _Text.Length and indexes _Text_Animation with it, so both must keep
				// the same length.
				for (int i = 0; i < an._Text.Length; i++)
				{
					if (this.Shadow)
					{
					// The black copy is drawn 3 pixels right and down before the coloured glyph,
					// so it sits underneath.
					sb.DrawString(an.Font,an._Text[i].ToString(),an._Pos + an._Text_Animation[i]._Pos_Off_Set+ new Vector2(3,3),Color.Black,an._Text_Animation[i]._Rot,an._Text_Animation[i].center,an._Text_Animation[i].Scale,SpriteEffects.None,0f);
					}
					sb.DrawString(an.Font,an._Text[i].ToString(),an._Pos + an._Text_Animation[i]._Pos_Off_Set,an._Text_Animation[i].Colour,an._Text_Animation[i]._Rot,an._Text_Animation[i].center,an._Text_Animation[i].Scale,SpriteEffects.None,0f);
				}
			}
		}
		
		
	}
	
	
}
