/*
 * Chooses an AI character's move each turn. It looks for an enemy within the character's view
 * distance. If one is found, the character flees when its health is critical and otherwise steps
 * along a path toward the enemy. With no enemy in sight, it keeps going in the direction it last
 * chased until that way is blocked. If none of these applies, it falls back to the base class's
 * random wandering. The remembered direction lives on this controller instance and carries over
 * from one turn to the next.
 */
using System;
using IxreDor.Models.Rooms;

namespace IxreDor.Models.Characters.Controllers
{
    public class DumbController : AIControllerBase
    {
        /// <summary>
        /// Set only when a path step toward an enemy is chosen, and cleared only when that
        /// direction turns out to be blocked. Fleeing leaves it unchanged.
        /// </summary>
        private CardinalDirection? _searchingDirection = null;

        protected override void Run(ControllerAction a_action)
        {
            var searcher = new EnemyRoomSearcher(a_action.Room, Target as Character);

            // The view distance is rounded down, so a distance of 4.9 searches a radius of 4.
            int viewRadius = (int)Math.Floor(Target.Stats.ViewDistance);
            

            // Get closest enemy if one is known.
            var enemySpace = searcher.Search(a_action, viewRadius);

            // If no enemy is nearby and we were searching in a direction, keep going.
            if (enemySpace == null)
            {
                // A null direction or a blocked one falls through to base.Run at the end of the
                // method.
                if (_searchingDirection != null)
                {
                    // Make sure we can still go in that direction.
                    if (a_action.GetIsBlockedInDirection(Target, (CardinalDirection)_searchingDirection))
                    {
                        _searchingDirection = null;
                    }
                    else
                    {
                        // Keep Going!
                        a_action.ActionType = ControllerActionType.Move;
                        a_action.ActionDirection = (CardinalDirection)_searchingDirection;
                        return;
                    }
                }
            }
            else
            {
                // Flee directions are tried in order: directly away from the enemy, then its
                // clockwise neighbour, then its counterclockwise neighbour, each checked with
                // GetIsBlockedInDirection. Only when all three are blocked does it use what
                // GetDirectDirectionTo yields for the enemy space, and that direction is not
                // block-checked.
                if (Target.Stats.IsHealthCritical)
                {
                    // RUN AWAY!!!  Go the opposite way from the enemy.
                    CardinalDirection direction = Cardinal.GetOpposite(Cardinal.GetDirectionTo(Target, enemySpace, false));

                    if (!a_action.GetIsBlockedInDirection(Target, direction))
                    {
                        a_action.ActionType = ControllerActionType.Move;
                        a_action.ActionDirection = direction;
                        return;
                    }

                    if (!a_action.GetIsBlockedInDirection(Target, Cardinal.GetNextCW(direction, false)))
                    {
                        a_action.ActionType = ControllerActionType.Move;
                        a_action.ActionDirection = Cardinal.GetNextCW(direction, false);
                        return;
                    }

                    if (!a_action.GetIsBlockedInDirection(Target, Cardinal.GetNextCCW(direction, false)))
                    {
                        a_action.ActionType = ControllerActionType.Move;
                        a_action.ActionDirection = Cardinal.GetNextCCW(direction, false);
                        return;
                    }

                    var nextHopOut = Cardinal.GetDirectDirectionTo(Target, enemySpace);
                    if (nextHopOut != CardinalDirection.None)
                    {

                        a_action.ActionType = ControllerActionType.Move;
                        a_action.ActionDirection = nextHopOut;
                        return;
                    }

                    // he's stuck.
                    a_action.ActionType = ControllerActionType.Stand;
                    a_action.ActionDirection = CardinalDirection.None;
                    return;
                }
            
                // OK, so we know where one is.  Let's run to him as if we can hear him!
                var pathFinder = new Common.PathFinder(a_action.Room, false);
                // A found step is also remembered, so the character keeps heading that way on
                // later turns if it loses sight of the enemy.
                var dir = pathFinder.FindNextDirection(Target, enemySpace);
                if ((dir != CardinalDirection.None))
                {
                    _searchingDirection = dir;
                    a_action.ActionType = ControllerActionType.Move;
                    a_action.ActionDirection = dir;
                    return;
                }

                // Stuck!
                a_action.ActionType = ControllerActionType.Stand;
                a_action.ActionDirection = CardinalDirection.None;
                return;
            }
            

            // Reached only when no enemy was found and there is no usable remembered direction.
            base.Run(a_action);
        }
    }
}
