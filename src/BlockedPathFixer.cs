/*
 * Shrinks the exclusion region's X and Y scales while the path looks stuck, and grows them back
 * toward one otherwise. Callers record obstacles and colliding regions, set
 * pathClampedByNavigationRegions, then call Resolve once per step, which clears the colliding
 * regions; Resolve needs at least one recorded obstacle.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerIOClient;

public class BlockedPathFixer
{
	private ExclusionRegion _region;
	private List<FixedRect> _obstaclesHistory = new List<FixedRect>();
	private int _listMaxSize;
	private List<FixedRect> _collidingRegions = new List<FixedRect>();
	
	private FixedFloat _xDecreaseSpeed = FixedFloat.FromFloatValue(0.12f);
	private FixedFloat _yDecreaseSpeed = FixedFloat.FromFloatValue(0.048f);
	private FixedFloat _xIncreaseSpeed = FixedFloat.FromFloatValue(0.2f);
	private FixedFloat _yIncreaseSpeed = FixedFloat.FromFloatValue(0.08f);
	
	private FixedFloat _doubleCollisionTimer = FixedFloat.Zero;
	private FixedFloat _doubleCollisionTimeStart = FixedFloat.FromFloatValue(0.1f);
	
	private FixedFloat _clampLockTimer = FixedFloat.Zero;
	private FixedFloat _clampLockTimestart = FixedFloat.FromFloatValue(0.5f);
	
	public bool pathClampedByNavigationRegions = false;
	
	public BlockedPathFixer(ExclusionRegion region)
	{
		_region = region;
		_listMaxSize = 300;
	}

	public void AddEncounteredObstacle(FixedRect obstacle)
	{
		// Drops the oldest entries so the history holds at most 300 obstacles.
		while(_obstaclesHistory.Count >= _listMaxSize)
		{
			_obstaclesHistory.RemoveAt(0);
		}
		
		_obstaclesHistory.Add(obstacle);
	}
	
	public void AddCollidingRegion(FixedRect collidingRegion)
	{
		_collidingRegions.Add(collidingRegion);
	}

	public void Resolve(FixedFloat elapsedTime)
	{
		// Because of short-circuit evaluation, the two timers advance or reset only on steps where
		// the earlier checks returned false.
		if(DoubleVelocityLock() || DoubleCollisionLock(elapsedTime) || ClampLock(elapsedTime))
		{
			// Both scales shrink only if both stay positive: with XScale 0.1 and elapsed 1, 0.1 is
			// not above 0.12, so neither changes.
			if(_region.XScale > elapsedTime*_xDecreaseSpeed && _region.YScale > elapsedTime*_yDecreaseSpeed)
			{
				_region.XScale -= elapsedTime*_xDecreaseSpeed;
				_region.YScale -= elapsedTime*_yDecreaseSpeed;
			}
		}
		else
		{
			if(_region.XScale < FixedFloat.One)
			{
				_region.XScale += elapsedTime*_xIncreaseSpeed;
				
				// Clamps overshoot, so 0.9 plus 0.2 for elapsed 1 becomes one.
				if(_region.XScale > FixedFloat.One)
				{
					_region.XScale = FixedFloat.One;
				}
			}
			
			if(_region.YScale < FixedFloat.One)
			{
				_region.YScale += elapsedTime*_yIncreaseSpeed;
				
				if(_region.YScale > FixedFloat.One)
				{
					_region.YScale = FixedFloat.One;
				}
			}
		}
		
		_collidingRegions.Clear();
	}
	
	private bool DoubleVelocityLock()
	{
		bool same = false;
		FixedRect lastObstacle = _obstaclesHistory[_obstaclesHistory.Count-1];
		bool set = false;
		
		if(lastObstacle != null)
		{
			// Scanning back past nulls, it first looks for an entry unequal to the latest, then
			// for an earlier one equal to it, so [A, B, A] gives true and [B, A, A] gives false.
			for(int i = _obstaclesHistory.Count-2; i >= 0; --i)
			{
				if(_obstaclesHistory[i] == null)
				{
					continue;
				}
				else
				{
					if(set)
					{
						if(_obstaclesHistory[i] == lastObstacle)
						{
							same = true;
							break;
						}
					}
					else
					{
						if(_obstaclesHistory[i] != lastObstacle)
						{
							set = true;
						}
					}
				}
			}
		}
		
		return same;
	}
	
	private bool DoubleCollisionLock(FixedFloat elapsedTime)
	{		
		if(_collidingRegions.Count >= 2)
		{
			_doubleCollisionTimer += elapsedTime;
		}
		else
		{
			_doubleCollisionTimer = FixedFloat.Zero;
		}
		
		// Fires once two or more regions have kept colliding for more than 0.1 of accumulated
		// time.
		return (_doubleCollisionTimer > _doubleCollisionTimeStart);
	}
	
	private bool ClampLock(FixedFloat elapsedTime)
	{
		if(pathClampedByNavigationRegions)
		{
			_clampLockTimer += elapsedTime;
		}
		else
		{
			_clampLockTimer = FixedFloat.Zero;
		}
		
		return (_clampLockTimer > _clampLockTimestart);
	}
}
