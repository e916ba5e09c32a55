/*
 * Drives a saboteur unit through four states in order: hidden while it approaches a secondary
 * target, placing a bomb beside it, backing off to a firing point, then attacking its primary
 * target. `Update` runs targeting first, then the current state's step, then the base update. On
 * leaving `PlacingBomb`, `CalculateGunFirePosition` spawns a helper entity that `GoingBack` walks
 * towards. That entity is removed either when the walk ends or when the unit is killed.
 */
using UnityEngine;

public class AISaboteur : AIControllerBase
{
	/// <summary>
	/// Starts as `Camoed` and only ever moves forward through the states, so the bomb is placed at
	/// most once.
	/// </summary>
	private SaboteurState _state;

	/// <summary>
	/// Ground point for the bomb, set on leaving `Camoed` and reused every tick of `PlacingBomb`.
	/// </summary>
	private FixedVector3 bombPosition;

	/// <summary>
	/// Null except while the unit is walking back; owned by this controller, which marks it dead.
	/// </summary>
	private Entity gunFirePositionEntity;

	public AISaboteur(Entity entity)
		: base(entity)
	{
		_state = SaboteurState.Camoed;
	}

	/// <summary>
	/// Removes the helper entity here as well, so it does not outlive a saboteur killed during
	/// `GoingBack`.
	/// </summary>
	public override void OnKilled()
	{
		base.OnKilled();
		RemoveGunFirePositionEntity();
	}

	public override void Update(FixedFloat elapsedTime)
	{
		UpdateTargeting();
		switch (_state)
		{
		case SaboteurState.Camoed:
			if (LockedOnSecondaryTarget || IsInRangeOfSecondaryTarget)
			{
				_entity.Camo.IsCamoEnabled = false;
				// If the target has a baseplate or exclusion region, the bomb goes on its edge
				// point nearest the targeting offset point instead of at its centre.
				bombPosition = _entity.SecondaryTargeting.Target.Position;
				if (_entity.SecondaryTargeting.Target.Baseplate != null)
				{
					bombPosition = FixedVector3.FromVector2(_entity.SecondaryTargeting.Target.Baseplate.ClosestPoint(_entity.SecondaryTargeting.TargetingOffsetPoint));
				}
				else if (_entity.SecondaryTargeting.Target.ExclusionRegion != null)
				{
					bombPosition = FixedVector3.FromVector2(_entity.SecondaryTargeting.Target.ExclusionRegion.ClosestPoint(_entity.SecondaryTargeting.TargetingOffsetPoint));
				}
				// Flattens the point to the ground whichever branch chose it.
				bombPosition.y = FixedFloat.Zero;
				_state = SaboteurState.PlacingBomb;
				if (_entity.Model != null)
				{
					_entity.Model.AnimationState.SetProjectileDrop(true);
				}
			}
			else if (!IsInRangeOfSecondaryTarget && CanMove)
			{
				UpdateMoveTowardsTarget(elapsedTime);
			}
			break;
		case SaboteurState.PlacingBomb:
            // Stays in this state until the secondary shooter reports the drop done.
            if (_entity.SecondaryShooter.UpdateFiringAtPosition(elapsedTime, bombPosition))
			{
				CalculateGunFirePosition();
				_state = SaboteurState.GoingBack;
			}
			break;
		case SaboteurState.GoingBack:
			_entity.Movement.MoveTowardsTarget(elapsedTime, gunFirePositionEntity);
			FixedFloat sqrMagnitude = (gunFirePositionEntity.Position2d - _entity.Position2d).sqrMagnitude;
			// Ends the walk on reaching the point (squared distance 0.001, about 0.03 units) or
			// once the primary target is at or beyond weapon range.
			if (sqrMagnitude <= FixedFloat.FromFloatValue(0.001f) || _entity.Targeting.DistanceFromTarget >= _entity.Shooter.Definition.Range)
			{
				RemoveGunFirePositionEntity();
				_state = SaboteurState.Firing;
			}
			break;
		case SaboteurState.Firing:
			if (LockedOnTarget || IsInRangeOfTarget)
			{
				UpdateFiring(elapsedTime);
			}
			else if (!IsInRangeOfTarget && CanMove)
			{
				UpdateMoveTowardsTarget(elapsedTime);
			}
			else
			{
				_entity.Shooter.UpdateTimeTillNextShot(elapsedTime);
			}
			break;
		}
		base.Update(elapsedTime);
	}

	/// <summary>
	/// Picks a point straight away from the bomb. With a target, the step is Range minus the
	/// current distance to it: for Range 10 and distance 4, the point is 6 units further from the
	/// bomb. The point is clamped to the navigable area.
	/// </summary>
	private void CalculateGunFirePosition()
	{
		FixedVector2 awayFromBomb = _entity.Position2d - FixedVector2.FromVector3(bombPosition);
		awayFromBomb.Normalize();
		FixedVector2 position;
		if (_entity.Targeting.Target != null)
		{
			position = _entity.Position2d + awayFromBomb * (_entity.Shooter.Definition.Range - _entity.Targeting.DistanceFromTarget);
		}
		else
		{
			position = _entity.Position2d + awayFromBomb * _entity.Shooter.Definition.Range;
		}
		position = Singleton<ArenaLogicManager>.Instance.ArenaLogic.Navigation.ClampTo(position);
		CreateGunFirePositionEntity(position);
	}

	private void CreateGunFirePositionEntity(FixedVector2 position)
	{
		// Reuses an existing helper rather than spawning a second one.
		if (gunFirePositionEntity == null)
		{
			EntityDefinition definition = new EntityDefinition
			{
				WorldPositionDefinition = new WorldPositionDefinition(),
				OwnerDefinition = new OwnerDefinition(),
				LevelPluginDefinition = new LevelPluginDefinition()
			};
			gunFirePositionEntity = Singleton<BattleManager>.Instance.CurrentGame.World.SpawnEntity(definition, _entity.Side, _entity.Side, 1, position, _entity.Rotation);
			// Parents the helper's GameObject under the saboteur's transform.
			gunFirePositionEntity.GameObject.transform.parent = _entity.GameObject.transform;
		}
	}

	private void RemoveGunFirePositionEntity()
	{
		if (gunFirePositionEntity != null)
		{
			Singleton<BattleManager>.Instance.CurrentGame.World.MarkEntityDead(gunFirePositionEntity);
			gunFirePositionEntity = null;
		}
	}

	private enum SaboteurState
	{
		Camoed,
		PlacingBomb,
		GoingBack,
		Firing
	}
}
