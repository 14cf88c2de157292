/*
 * Shared state and behaviour of one board tile bound to a SpectrumTileHook view. A tile's own
 * LightColor comes from Click, and the lights list holds other tiles whose light reaches it
 * through ApplyLight. CombinedColor is the OR of both, and every change recolours the hook and
 * replays the pass tween from CheckValid. Presses reach InternalOnClickHandler unless Disable was
 * called. Destroy must be the last call, since it drops the hook.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	public abstract class SpectrumTileBase : ISpectrumTile
	{
		public readonly SpectrumTileType TileType;
		public readonly SpectrumColor RequiredColor;
		public readonly SpectrumMirrorType MirrorType;

		/// <summary>
		/// Built as (Row, Column), so x holds the row and y the column.
		/// </summary>
		public readonly Vector2 Position;

		protected bool _disabled;

		public SpectrumColor LightColor
		{
			get;
			protected set;
		}

		public SpectrumColor CombinedColor
		{
			get;
			protected set;
		}

		/// <summary>
		/// Field injection fills this only after the constructor has run, which is why PlayClip
		/// checks for null.
		/// </summary>
		[Inject]
		protected IAudioController _audioController;

		protected List<SpectrumTileBase> lights = new List<SpectrumTileBase>();

		public event Action<Vector2> OnClick;

		public abstract SpectrumTileResult CheckConditionSatisfied();
		public abstract bool CheckValid();

		public SpectrumTileHook Hook
		{
			get; 
			private set;
		}

		public SpectrumTileBase(SpectrumTileHook hook, SpectrumTileData data)
		{
			this.Hook = hook;
			this.Hook.name = data.ToString();

			TileType = data.TileType;
			RequiredColor = data.RequiredColor;
			MirrorType = data.MirrorType;

			UIEventListener.Get(Hook.BtnTile.gameObject).onPress += BtnTileOnPressHandler;

			Position = new Vector2(data.Row, data.Column);
			ApplyColor(SpectrumColor.None.GetColor());
			// CheckValid is virtual, so this runs the subclass override before the subclass
			// constructor body.
			ToggleTile(CheckValid());
		}

		public virtual void Destroy()
		{
			OnClick = null;
			lights.Clear();
			UIEventListener.Get(Hook.BtnTile.gameObject).onPress -= BtnTileOnPressHandler;
			Hook = null;
		}

		public void Resize(float factor)
		{
			Hook.Resize(factor);
		}

		private void BtnTileOnPressHandler(GameObject go, bool state)
		{
			if(_disabled)
				return;
			
			InternalOnClickHandler(go, state);
		}

		protected virtual SpectrumColor GetCombinedColor()
		{
			SpectrumColor combined = SpectrumColor.None;

			if(lights.Count > 0)
			{
				foreach(SpectrumTileBase tile in lights)
					combined |= tile.LightColor;
			}

			return combined | LightColor;
		}

		protected virtual void ApplyColor(Color color)
		{
			Hook.BtnTile.defaultColor = color;
			Hook.BtnTile.hover = color;
			Hook.BtnTile.pressed = color;
			Hook.SpriteTile.color = color;

			// Color is a struct, so lowering this local copy by 0.3 per channel changes only the
			// shadow; channels are not clamped and can go below zero.
			color.r = color.r - 0.3f;
			color.g = color.g - 0.3f;
			color.b = color.b - 0.3f;
			Hook.SpriteShadow.color = color;  
		}

		public virtual void ToggleTile(bool enable)
		{
			Hook.TweenPass.Play(enable);
		}

		public virtual void InternalOnClickHandler(GameObject go, bool state)
		{
			if(OnClick != null && state)
				OnClick(Position);
		}

		public virtual Vector2 ApplyLight(bool apply, SpectrumTileBase light, Vector2 lightFrom)
		{
			if(light != null)
			{
				if(light.Position.Equals(Position))
					return new Vector2(-1, -1);

				if(apply)
				{
					// Adding the same light twice is ignored, so a single Remove undoes it.
					if(!lights.Contains(light))
						lights.Add(light);
				}
				else
				{
					lights.Remove(light);
				}
			}

			CombinedColor = GetCombinedColor();

			ApplyColor(CombinedColor.GetColor());
			ToggleTile(CheckValid());

			// The point reflected through this tile: Position (2,3) and lightFrom (1,3) give
			// (3,3), the next cell in the same line.
			return 2f * Position - lightFrom;
		}

		public virtual void Reset()
		{
			_disabled = false;
			LightColor = SpectrumColor.None;
			CombinedColor = SpectrumColor.None;
			lights.Clear();
			ApplyColor(SpectrumColor.None.GetColor());
			ToggleTile(CheckValid());
		}

		public void Disable()
		{
			_disabled = true;
		}

		public virtual void Click(SpectrumColor selected)
		{
			AudioClip clip = null;

			if(LightColor != SpectrumColor.None)
			{
				LightColor = SpectrumColor.None;
				clip = Hook.ClipOff;
				Hook.LabelLight.color = LightColor.GetColor();
				Hook.LabelLight.alpha = 0f;
				// Turning off needs a full recompute from lights, since a bit this tile OR-ed in
				// may also come from a neighbour.
				CombinedColor = GetCombinedColor();
			}
			else
			{
				LightColor = selected;
				clip = Hook.ClipOn;
				Color c = LightColor.GetColor();
				c.r = c.r - 0.1f;
				c.g = c.g - 0.1f;
				c.b = c.b - 0.1f;
				Hook.LabelLight.color = c;
				Hook.LabelLight.alpha = 1f;
				// Turning on only adds bits, so OR-ing into the current value is enough.
				CombinedColor |= LightColor;
			}

			PlayClip(clip);

			ApplyColor(CombinedColor.GetColor());
			ToggleTile(CheckValid());
		}

		public void PlayClip(AudioClip clip)
		{
			if(_audioController != null)
				_audioController.PlaySound(clip);
			else
				Debug.LogWarning("AudioController not found");
		}
	}
}
