/// <summary>
/// Drives a turret entity each tick. It refreshes primary and secondary targeting, and fires while
/// either target is in range or locked. Otherwise it counts down a reset timer, then turns the
/// turret back toward its default direction. UpdateTargeting looks for new targets only when
/// neither current target is in range, and then sets the aiming animation to match. UpdateFiring
/// sets the lock flags and clears both of them once a shooter's UpdateFiringAtTarget returns true.
/// </summary>
public class AIAATurret : AIControllerBase
{
	private FixedFloat _turretResetTime;
	private FixedFloat _turretResetTimer;

	
	public AIAATurret(Entity entity) : base(entity){}
	
	public override void OnDeployed()
	{
		base.OnDeployed();

		if (_entity.Model != null && _entity.Model.TurretNode != null)
		{
			_turretResetTime = _entity.Model.Definition.TurretResetTime;
			// Starting the timer full makes the turret wait one whole reset period of idleness
			// before it heads home.
			_turretResetTimer = _turretResetTime;
		}
	}
	
	//-=-=-==-=-=-=-=-=--=-=-=-=-=-=-=-==-=-==-=-=-=-=-=-=-=-=-=-=--=-=//

	public override void Update(FixedFloat elapsedTime)
	{
		UpdateTargeting();
		
		if(LockedOnTarget || IsInRangeOfTarget || LockedOnSecondaryTarget || IsInRangeOfSecondaryTarget)
		{
			UpdateFiring(elapsedTime);
			_turretResetTimer = _turretResetTime;
		}
		else
		{
			_turretResetTimer -= elapsedTime;
			// A reset time of zero turns homing off. With a reset time of 3 and ticks of 1, the
			// timer reaches 0 on the third idle tick, and the turret starts turning then.
			if (_turretResetTime != FixedFloat.Zero && _turretResetTimer <= FixedFloat.Zero)
				_entity.Model.TurretNode.TurnTowardsDefault(elapsedTime, _entity.Shooter.Definition.TurretRotationSpeed, _entity.Shooter.Definition.TurretVerticalRotationSpeed);
		}

		base.Update (elapsedTime);
	}
	
	protected override void UpdateTargeting()
	{
		UpdateDeadTarget();
		UpdateInRangeOfTarget();
		UpdateInRangeOfSecondaryTarget();
		
		if(!IsInRangeOfTarget && !IsInRangeOfSecondaryTarget)
		{
			// Primary targeting is searched first; secondary targeting is searched only if that
			// search still leaves no primary target in range.
			_entity.Targeting.UpdateTargeting();
			UpdateInRangeOfTarget();
			
			if(!IsInRangeOfTarget &&
			   _entity.SecondaryTargeting != null)
			{
				_entity.SecondaryTargeting.UpdateTargeting();
				UpdateInRangeOfSecondaryTarget();
			}
		}
		
		if(_entity.Model != null)
		{
			_entity.Model.AnimationState.SetAiming(IsInRangeOfTarget || IsInRangeOfSecondaryTarget);
		}
	}
	
	
	protected override void UpdateFiring(FixedFloat elapsedTime)
	{
		if(IsInRangeOfTarget &&
		   !LockedOnTarget)
		{
			LockedOnTarget = true;
		}
		else if(IsInRangeOfSecondaryTarget && !LockedOnSecondaryTarget)
		{
			LockedOnSecondaryTarget = true;
		}
		
		//Set up firing
		_entity.Shooter.SetupFiring();
		
		// Secondary firing is evaluated only when the primary call did not return true.
		if((LockedOnTarget && _entity.Targeting.Target != null && _entity.Shooter.UpdateFiringAtTarget(elapsedTime, _entity.Targeting.Target)) ||
		   (LockedOnSecondaryTarget && _entity.SecondaryTargeting.Target != null && _entity.SecondaryShooter.UpdateFiringAtTarget(elapsedTime, _entity.SecondaryTargeting.Target)))
		{
			LockedOnTarget = false;
			LockedOnSecondaryTarget = false;
		}
	}
}
