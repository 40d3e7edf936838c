/*
 * Drives one pooled effect instance, both its particle systems and its line-renderer beams. Init
 * caches the child systems and renderers on first use and reads beam duration and fade time from
 * the static effect. Refresh restarts playback and scales radius-tagged systems by Radius, which
 * Init resets, so Radius must be set between the two. Each Update advances the beam's sprite-sheet
 * animation. After Stop, Update also fades particle alpha until the instance returns itself to
 * HolResourcePool.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.view;
using mastermind.hol.gamedata.models.battle;
using UnityEngine;

namespace mastermind.hol.battle.view 
{
    public class BattleVisualFxView : MonoBehaviour 
    {
 	    public IStaticVisualFx StaticVisualFx { get { return _staticVisualFx; } }
		private IStaticVisualFx _staticVisualFx;

        public float Radius { get { return _radius; } set { _radius = value; } }
        private float _radius;
		
        private ParticleSystem [] _particleSystems;
        /// <summary>
        /// Systems whose names contain "size" or "shape", each paired with its authored value,
        /// which is the base that Radius scales.
        /// </summary>
        private List<RadiusParticleSystem> _sizeSystems;	
        private List<RadiusParticleSystem> _shapeSystems;
		
	    /// <summary>
	    /// Shared buffer for the fade; GetParticles copies at most its 1000 entries, so only that
	    /// many particles per system are faded.
	    /// </summary>
	    private ParticleSystem.Particle [] _liveParticles = new ParticleSystem.Particle[1000]; //maxParticles = 1000;

		public Vector3 OriginPosition { get { return _originPosition; } set { _originPosition = value; } }
		private Vector3 _originPosition;

		public Vector3 DestinationPosition { get { return _destinationPosition; } set { _destinationPosition = value; } }
		private Vector3 _destinationPosition;

		private float _beamDurationSeconds;

        private class RadiusParticleSystem
        {
            public ParticleSystem particleSystem;
            public float prefabValue;

            public RadiusParticleSystem(ParticleSystem particleSystem, float prefabValue)
            {
                this.particleSystem = particleSystem;
                this.prefabValue = prefabValue;
            }
        }

        /// <summary>
        /// Stops and removes the "radius" clip that RefreshShapeSystems adds, so a pooled instance
        /// starts its next use without it.
        /// </summary>
        private void OnDisable()
        {
            if (_shapeSystems != null)
            {
                for (int i = 0; i < _shapeSystems.Count; ++i)
                {
                    if (_shapeSystems[i].particleSystem != null)
                    {
                        Animation animation = _shapeSystems[i].particleSystem.animation;
                        if (animation != null)
                        {
                            animation.Stop();
                            if (animation.GetClip("radius") != null)
                            {
                                animation.RemoveClip("radius");
                            }
                        }
                    }
                }
            }
        }

		void Update()
        {
			if (_stop)
			{
				// Release deactivates the object, so after that frame Unity stops calling Update
				// until the instance is reused.
				if (!IsAlive() || _stopTimer >= 1.0f)
				{
					HolResourcePool.Instance.Release(gameObject);
				}
				
				// The timer reaches 1 after FadeTimeSeconds. With 0.5 s the scale is 2, so after
				// 0.25 s the timer is 0.5 and the alpha is 0.5.
				_stopTimer += Time.deltaTime * _fadeOutTimeScale;

				for (int i = 0; i < _particleSystems.Length; i++)
				{
					if (_particleSystems[i].IsAlive())
					{
						int numParticlesAlive = _particleSystems[i].GetParticles(_liveParticles);
						for(int particle = 0; particle < numParticlesAlive; particle++)
						{
							Color color = _liveParticles[particle].color;
							// Alpha is set, not multiplied, so particles that were already partly
							// transparent jump to the shared fade value.
							color.a = Mathf.Lerp(1.0f, 0.0f, _stopTimer);
							_liveParticles[particle].color = color;
						}
						_particleSystems[i].SetParticles(_liveParticles, numParticlesAlive);
					}
				}
			}

			// Beams keep animating and following their end points while fading.
			RefreshLineRenderer();
        }

        public void Init(IStaticVisualFx staticVisualFx = null)
        {
            _staticVisualFx = staticVisualFx;
            if (_staticVisualFx != null)
            {
                // Settings are read on every Init, so a reused instance picks up the new effect's
                // timing; a null effect keeps the previous values.
                _beamDurationSeconds = (float)_staticVisualFx.BeamDurationSeconds;
				_fadeTimeSeconds = (float)_staticVisualFx.FadeTimeSeconds;
				// With no positive fade time the scale keeps its previous value; Stop then sets
				// the timer to 1, so the fade is skipped.
				if (_staticVisualFx.FadeTimeSeconds > 0.0)
				{
					_fadeOutTimeScale = 1.0f / _fadeTimeSeconds;
				}
            }

            _radius = 0.0f;

            // Children are scanned only on the first Init; later uses of a pooled instance reuse
            // the cached lists.
            if (_shapeSystems == null && _sizeSystems == null && _particleSystems == null)
            {
                _shapeSystems = new List<RadiusParticleSystem>();
                _sizeSystems = new List<RadiusParticleSystem>();

                _particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

                if (_particleSystems != null)
                {
                    for (int i = 0; i < _particleSystems.Length; i++)
                    {
                        if (_particleSystems[i].name.ToLower().Contains("shape"))
                        {
                            // The text after the last "shape_" is the authored radius:
                            // "ring_shape_4" gives 4. A name containing "shape" but not "shape_"
                            // uses 10, and a non-numeric tail makes float.Parse throw.
                            string[] splitOn = _particleSystems[i].name.ToLower().Split(new[] { "shape_" }, StringSplitOptions.None);

                            if (splitOn.Length >= 2)
                            {
                                _shapeSystems.Add(new RadiusParticleSystem(_particleSystems[i], float.Parse(splitOn[splitOn.Length - 1])));
                            }
                            else
                            {
                                _shapeSystems.Add(new RadiusParticleSystem(_particleSystems[i], 10.0f));
                            }
                        }
                        else if (_particleSystems[i].name.ToLower().Contains("size"))
                        {
                            // Size systems keep their prefab startSize as the base for scaling.
                            _sizeSystems.Add(new RadiusParticleSystem(_particleSystems[i], _particleSystems[i].startSize));
                        }
                    }
                }
            }

			// Beam setup also happens only once; the tile size is one column by one row of the
			// sheet, 0.25 by 0.25 for the default 4 by 4.
			if (_lineRenderers == null)
			{
				_currentPlaybackTime = 0;
				_lineRenderers = gameObject.GetComponentsInChildren<LineRenderer>();
				if (_lineRenderers != null)
				{
					_tileSize = new Vector2(1.0f / _columns, 1.0f / _rows);
					_animatedMaterials = new List<Material>();
					for (int i = 0; i < _lineRenderers.Length; ++i)
					{
						// Offsets are written to these shared materials, so every renderer using
						// one of them shows the same tile.
						_animatedMaterials.Add(_lineRenderers[i].sharedMaterial);
					}
					RefreshLineRenderer(0);
				}
			}
        }

        /// <summary>
        /// Needs Init first, because it uses the cached systems.
        /// </summary>
        public void Refresh()
        {
			_stop = false;
			_currentPlaybackTime = 0;

            RestartParticleSystems();
			
			RefreshShapeSystems();
			RefreshSizeSystems();
			RefreshLineRenderer(0);
        }

		/// <summary>
		/// Emission stops but live particles remain. With no fade time the timer starts at 1 so the
		/// next Update releases the instance, and immediate releases it now.
		/// </summary>
		public void Stop(bool immediate = false)
		{
			_stop = true;
			if (_fadeTimeSeconds > 0.0f)
			{
				_stopTimer = 0.0f;
			}
			else
			{
				_stopTimer = 1.0f;
			}

			if (_particleSystems != null)
			{
				for (int i = 0; i < _particleSystems.Length; i++)
				{
					_particleSystems[i].Stop(false);
				}
			}

			if (immediate)
			{
				HolResourcePool.Instance.Release(gameObject);
			}
		}

        private void RestartParticleSystems()
        {
            // Clearing and then simulating zero seconds with restart set rewinds each system
            // before Play starts it again.
            for (int i = 0; i < _particleSystems.Length; i++)
            {
                _particleSystems[i].Clear(false);
                _particleSystems[i].Simulate(0.0f, false, true);
                _particleSystems[i].Play(false);
            }
        }

        private void RefreshShapeSystems()
        {
            if (this.Radius > 0.0f)
            {
                for (int i = 0; i < _shapeSystems.Count; i++)
                {
                    Animation anim = _shapeSystems[i].particleSystem.gameObject.animation;
                    if (anim == null)
                    {
                        anim = _shapeSystems[i].particleSystem.gameObject.AddComponent<Animation>();
                    }

                    // Scales the authored value by Radius over AuthorRadius: Radius 5,
                    // AuthorRadius 10 and a tag of 4 give 2.
                    float radius = (_radius / _staticVisualFx.AuthorRadius) * _shapeSystems[i].prefabValue;

                    // Create a new AnimationClip
                    AnimationClip clip = new AnimationClip();
                    clip.name = "radius";

                    // A linear curve with the same value at both ends holds the shape radius
                    // constant while the clip plays.
                    clip.SetCurve(String.Empty, typeof(ParticleSystem), "ShapeModule.radius", AnimationCurve.Linear(0.0f, radius, 1.0f, radius));

                    anim.AddClip(clip, clip.name);
                    anim.Play(clip.name);
                }
            }
        }

        private void RefreshSizeSystems()
        {
            // With Radius zero or less, systems keep whatever start size and shape they already
            // have.
            if (this.Radius > 0.0f)
            {
                for (int i = 0; i < _sizeSystems.Count; i++)
                {
                    _sizeSystems[i].particleSystem.startSize = (_radius / _staticVisualFx.AuthorRadius) * _sizeSystems[i].prefabValue;
                }
            }
        }

		private LineRenderer[] _lineRenderers;
		private List<Material> _animatedMaterials;

		/// <summary>
		/// Sprite-sheet layout and playback rate for the beam material, set in the inspector.
		/// </summary>
		[SerializeField]private int _rows = 4;
		[SerializeField]private int _columns = 4;
		[SerializeField]private float _animFPS = 30.0f;
		private Vector2 _tileSize;
		private int _uIndex;
		private int _vIndex;
		private float _currentPlaybackTime = 0;
		/// <summary>
		/// -1 matches no tile, so the first refresh always writes the texture offset.
		/// </summary>
		private int _lastTileIndex = -1;
		private bool _stop;
		private float _fadeOutTimeScale = 1.0f;
		private float _stopTimer;
		private float _fadeTimeSeconds = 1.0f;

		private void RefreshLineRenderer(float playbackTime = -1)
		{
			if (_lineRenderers != null && _lineRenderers.Length > 0)
			{
				// A negative playbackTime advances the clock by the frame time; zero or more sets
				// it outright, as Init and Refresh do with 0.
				if (playbackTime < 0)
				{
					_currentPlaybackTime += Time.deltaTime;
				}
				else
				{
					_currentPlaybackTime = playbackTime;
				}
				
				// A positive BeamDurationSeconds returns the instance to the pool once reached;
				// zero or less leaves the beam running.
				if (_beamDurationSeconds > 0 && _currentPlaybackTime >= _beamDurationSeconds)
				{
					HolResourcePool.Instance.Release(gameObject);
				}

				for (int i = 0; i < _lineRenderers.Length; ++i)
				{
                    _lineRenderers[i].SetPosition(0, _originPosition);
                    _lineRenderers[i].SetPosition(1, _destinationPosition);
				}

				// Tiles loop over rows times columns: at 0.5 s and 30 fps, frame 15 of 16 is tile
				// 15, which is column 3, row 3.
				int tileIndex = (int) (_currentPlaybackTime * _animFPS) % (_rows * _columns);

				if (tileIndex != _lastTileIndex)
				{
					if (tileIndex == 0)
					{
						_vIndex = 0;
					}

					_uIndex = (int) (tileIndex % _columns);
					_vIndex = tileIndex / _columns;
					// Rows count down from the top of the texture: on a 4 by 4 sheet tile 15 gets
					// offset (0.75, 0) and tile 0 gets (0, 0.75).
					Vector2 offset = new Vector2(_uIndex * _tileSize.x, 1.0f - _tileSize.y - _vIndex * _tileSize.y);

					for (int i = 0; i < _animatedMaterials.Count; ++i)
					{
						_animatedMaterials[i].SetTextureOffset("_MainTex", offset);
						_animatedMaterials[i].SetTextureScale("_MainTex", _tileSize);
					}

					if (_columns == 1)
					{
						_vIndex += 1;
					}
					else
					{
						// Moves to the next row only after the last column; the row is taken
						// again from the tile index on the next tile change.
						_vIndex += (_uIndex + 1) / _columns;
					}

					_lastTileIndex =  tileIndex;
				}
			}
		}

        public bool IsAlive()
        {
			// Any line renderer counts as alive, so beam instances end only by beam duration, the
			// fade timer or an immediate stop.
			if (_lineRenderers != null && _lineRenderers.Length > 0)
			{
				return true;
			}
			else
			{
				for (int i = 0; i < _particleSystems.Length; i++)
				{
	                if (_particleSystems[i].IsAlive(false))
	                    return true;
	            }
	            return false;
			}
        }
    }
}
