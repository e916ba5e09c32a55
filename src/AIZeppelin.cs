/*
 * Controls a zeppelin unit that fires on its own cooldown at its primary target when in range, or
 * at a secondary target it passes on the way. A range ring is hung below the model at ground
 * height when the unit is deployed. Each tick either retreats, or moves and fires, and a retreat
 * position is computed once limited ammo runs out. Both timers are written and read in the same
 * order so a saved unit resumes mid-cooldown.
 */
using UnityEngine;

public class AIZeppelin : AIControllerBase
{
	/// <summary>
	/// Counts down towards zero; firing is blocked while it is positive.
	/// </summary>
	private FixedFloat _timeTillSetup;

	/// <summary>
	/// Cooldown set after each shot from the attack interval and shooter modifier.
	/// </summary>
	private FixedFloat _timeTillNextShot;

	private RangeUtil _rangeRing;

	private GameObject _rangeRingObject;

	public AIZeppelin(Entity entity) : base(entity) { }

	public override void Serialise(EntityDataSerialiser serialiser)
	{
		base.Serialise(serialiser);
		serialiser.Write(_timeTillSetup);
		serialiser.Write(_timeTillNextShot);
	}

	public override void Deserialise(EntityDataDeserialiser serialiser)
	{
		base.Deserialise(serialiser);
		_timeTillSetup = serialiser.ReadFixedFloat();
		_timeTillNextShot = serialiser.ReadFixedFloat();
	}

	public override void OnDeployed()
	{
		base.OnDeployed();
		// The ring's offset equals the flight height, plus the enemy offset on the enemy side, so
		// it sits on the ground beneath the zeppelin.
		float height = (float)_entity.Movement.Definition.MovementHeight;
		if (_entity.Side == Singleton<BattleManager>.Instance.CurrentGame.EnemyPlayerSide)
		{
			height += (float)_entity.Movement.Definition.EnemyHeightOffset;
		}
		_entity.Shooter.SetupFiring();
		RangeUtil.LoadResources();
		_rangeRing = new RangeUtil();
		_rangeRingObject = new GameObject();
		_rangeRingObject.transform.parent = _entity.GameObject.transform;
		_rangeRingObject.transform.localPosition = Vector3.down * height;
		_rangeRing.AttachRangeRing(_rangeRingObject.transform, FixedVector2.Zero, (float)_entity.Shooter.Definition.Range, 0f);
	}

	public override void OnKilled()
	{
		base.OnKilled();
		// Clears the ring, which would otherwise stay attached after death.
		_rangeRing.Clear();
	}

	public override void Update(FixedFloat elapsedTime)
	{
		base.Update(elapsedTime);
		if (_entity.Movement.UseRetreatPosition)
		{
			UpdateMoveTowardsRetreatPosition(elapsedTime);
		}
		else
		{
			// Outside primary range, any secondary target and lock are dropped before
			// `UpdateTargeting` chooses again.
			if (!IsInRangeOfTarget)
			{
				_entity.SecondaryTargeting.Target = null;
				LockedOnSecondaryTarget = false;
			}
			UpdateTargeting();
			if (!IsInRangeOfTarget)
			{
				UpdateMoveTowardsTarget(elapsedTime);
				if (IsInRangeOfSecondaryTarget || LockedOnSecondaryTarget)
				{
					if (!LockedOnSecondaryTarget)
					{
						LockedOnSecondaryTarget = true;
					}
					// Releases the secondary lock after each shot, so the next tick re-checks
					// whether that target is still in range.
					if (UpdateShooter(elapsedTime, _entity.SecondaryTargeting.Target))
					{
						LockedOnSecondaryTarget = false;
					}
				}
				else
				{
					UpdateShooterMovingTowardsTarget(elapsedTime);
				}
			}
			else
			{
				FixedFloat distanceToTarget = (_entity.Targeting.Target.Position2d - _entity.Targeting.TargetingOffsetPoint).magnitude;
				// Inside range the zeppelin still closes in until it is `FromFixedValue(1000L)` or
				// nearer to the target's offset point.
				if (_entity.Targeting.Target != null && distanceToTarget >= FixedFloat.FromFixedValue(1000L))
				{
					UpdateMoveTowardsTarget(elapsedTime);
				}

				if (LockedOnSecondaryTarget)
				{
					LockedOnSecondaryTarget = false;
				}
				if (!LockedOnTarget)
				{
					LockedOnTarget = true;
				}
				if (UpdateShooter(elapsedTime, _entity.Targeting.Target))
				{
					LockedOnTarget = false;
				}
			}
		}

		// Checked every tick, including while already retreating.
		if (_entity.LimitedAmmo != null && _entity.LimitedAmmo.CurrentAmmo == 0)
		{
			_entity.Movement.CalculateRetreatPosition();
		}
	}

	/// <summary>
	/// Returns true only on the tick a shot is fired. Each timer decreases only while positive, and
	/// a shot needs a non-null target with both at or below zero. The next delay is
	/// `TimeBetweenAttacks × (1 − Modifier)`: an interval of 2 with modifier 0.25 gives 1.5.
	/// </summary>
	private bool UpdateShooter(FixedFloat elapsedTime, Entity target)
	{
		bool result = false;
		if (_timeTillSetup > FixedFloat.Zero)
		{
			_timeTillSetup -= elapsedTime;
		}
		if (_timeTillNextShot > FixedFloat.Zero)
		{
			_timeTillNextShot -= elapsedTime;
		}
		if (target != null && _timeTillSetup <= FixedFloat.Zero)
		{
			if (_timeTillNextShot <= FixedFloat.Zero)
			{
				result = true;
				_entity.Shooter.PlayFireSound();
				// The primary target is aimed at its targeting offset point; any other target is
				// aimed at its 2D position.
				_entity.Shooter.FireAtPosition(FixedVector3.FromVector2(target == _entity.Targeting.Target ? _entity.Targeting.TargetingOffsetPoint : target.Position2d));
				_timeTillNextShot = _entity.Shooter.Definition.TimeBetweenAttacks - _entity.Shooter.Modifier * _entity.Shooter.Definition.TimeBetweenAttacks;
			}
			else
			{
				_entity.Shooter.StopFireSound();
			}
		}
		return result;
	}

	/// <summary>
	/// Advances the same timers as `UpdateShooter` without firing, so cooldown keeps running while
	/// the zeppelin travels.
	/// </summary>
	private void UpdateShooterMovingTowardsTarget(FixedFloat elapsedTime)
	{
		if (_timeTillSetup > FixedFloat.Zero)
		{
			_timeTillSetup -= elapsedTime;
		}
		if (_timeTillNextShot > FixedFloat.Zero)
		{
			_timeTillNextShot -= elapsedTime;
		}
	}

	/// <summary>
	/// Flags the model animation and the exclusion region as moving before moving towards the
	/// primary target.
	/// </summary>
	protected override void UpdateMoveTowardsTarget(FixedFloat elapsedTime, bool nonHoverAirUnit = false)
	{
		if (_entity.Model != null)
		{
			_entity.Model.AnimationState.SetMoving(true);
		}
		if (_entity.ExclusionRegion != null)
		{
			_entity.ExclusionRegion.Moving = true;
		}
		_entity.Movement.MoveTowardsTarget(elapsedTime, _entity.Targeting.Target);
	}
}
