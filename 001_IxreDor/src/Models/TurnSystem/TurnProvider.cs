/*
 * Runs the turn loop and combat for the characters registered in one room. BeginTurnSystem enables
 * the loop and starts the first turn with a TurnState that carries the room and this provider.
 * Each turn goes to the next character with turns left, whose controller receives that state and
 * calls Next on it to pass control on, or Attack to fight. EndTurnSystem only clears the flag, so
 * the next BeginNextTurn call returns false and the chain stops there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxreDor.Models.GameData;
using IxreDor.Models.Common;
using IxreDor.Models.Rooms;
using IxreDor.Models.Characters;
using SupplamentalCL.Silverlight.Extensions;
using IxreDor.Models.Items;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.TurnSystem
{
	public class TurnProvider
	{
        bool _bEnabled = false;

        readonly Room _room = null;

        TurnCollection<Character> _characters = new TurnCollection<Character>();

        public TurnProvider(Room a_room)
        {
            _room = a_room;
        }

        public void RegisterCharacter(Character a_character)
        {
            _characters.Add(a_character);
        }

        public void UnregisterCharacter(Character a_character)
        {
            _characters.Remove(a_character);
        }

        public void UnregisterAllCharacters()
        {
            _characters.Clear();
        }

        public void BeginTurnSystem()
        {
            _bEnabled = true;

            TurnState turnState = new TurnState();
            turnState.Room = _room;
            turnState.TurnProvider = this;
            this.BeginNextTurn(turnState);
        }

        public void EndTurnSystem()
        {
            _bEnabled = false;
        }

        /// <summary>
        /// Attacks a random enemy of the character whose turn it is, chosen from the given
        /// characters. Returns true only when the target dies; a surviving target, a miss, no
        /// current attacker or no enemies all give false.
        /// </summary>
        public bool BeginAttack(TurnState a_turnState,IEnumerable<Character> a_characters)
        {
            Character attacker = _characters.Current;
            if (attacker == null)
                return false;

            Character[] targets = a_characters.Where(character => attacker.IsEnemy(character)).ToArray();

            if (targets.Any())
            {
                Character target = targets.PickRandom<Character>(Randomizer.Current);

                // Message colour follows the player's side: Loss when the player is hit, Gain when
                // the player strikes, Info between other characters.
                GameMessageType color;
                if (target.Type == CharacterType.Player)
                    color = GameMessageType.Loss;
                else if (attacker.Type == CharacterType.Player)
                    color = GameMessageType.Gain;
                else
                    color = GameMessageType.Info;

                int attackValue = attacker.Attack.GetRandom(Randomizer.Current);//figure attack roll
                int defendValue = target.Defend.GetRandom(Randomizer.Current);//figure defrnce roll


                int hit = attackValue - defendValue;
                // Lucky strike check: with attacker level 4 and target level 2, chance = round(10
                // + 5 * 2) = 20. The strike lands when Next(20) returns 0 and adds round(20 + (4 -
                // 2)) = 22 to the hit.
                int chance = (int)Math.Round(10 + 5 * ((double)attacker.Level / target.Level));

                if (Randomizer.Current.Next(chance) == 0)
                {
                    //Lucky attack;
                    Game.Current.WriteMessage(color, "Lucky Strike!!!");
                    hit += (int)Math.Round(20 + ((double)attacker.Level - target.Level));
                }

                // A hit of zero or less becomes a miss, and a positive hit is also zeroed whenever
                // Next(hit) returns 0.
                if(hit <= 0 || Randomizer.Current.Next(hit) == 0)
                {
                    hit = 0;
                }

                if (hit > 0 )
                {
                    target.RegisterDefence(hit, attacker);
                    attacker.RegisterAttack(hit, target);
                    if (target.IsDead)
                    {
                        // A dead target is removed from the turn order before the winnings are
                        // built, filled from the item catalog and credited to the attacker.
                        UnregisterCharacter(target);
                        Game.Current.WriteMessage(color, "{0} attacks {1} who takes {2} damage! {0} kills {1}!", attacker.Name, target.Name, hit);
                        
                        Winnings winnings = new Winnings(attacker, target);
                        Game.Current.ItemCatalog.FillWinnings(winnings);
                        attacker.RegisterWin(target, winnings);
                        return true;
                    }
                    else
                    {
                        Game.Current.WriteMessage(color, "{0} attacks {1} who takes {2} damage!", attacker.Name, target.Name, hit);
                    }

                }
                else
                {
                    Game.Current.WriteMessage(GameMessageType.Info, "{0} attacks {1}, but misses!", attacker.Name, target.Name);
                }

               
            }
           
            return false;
        }

		public bool BeginNextTurn(TurnState a_state)
        {
            if (!_bEnabled)
                return false;

            Game.Current.UpdateVisual();

            // The character whose turn just ended loses HasTurn before the cursor moves on.
            if (_characters.Current != null)
                _characters.Current.Controller.HasTurn = false;

            // The loop exits only when a character with a controller is found, so at least one
            // registered character with a non-null controller is required. Characters without a
            // controller are skipped, but they still spend a turn.
            while (true)
            {
                Character next = _characters.BeginNextTurn();
                if (next != null && next.Controller != null)
                {
                    next.Controller.DoTurn(a_state);
                    break;
                }
            }

            return true;
        }

        public void ResetAllTurns()
        {
            _characters.ResetTurns();
        }

    }

    /// <summary>
    /// Handed to each controller's DoTurn; Next and Attack forward to the TurnProvider stored in
    /// it, which must be set before either is called.
    /// </summary>
    public class TurnState
    {
        TurnProvider _turnProvider = null;
        public TurnProvider TurnProvider
        {
            get
            {
                return _turnProvider;
            }
            set
            {
                _turnProvider = value;
            }
        }

        Room _room = null;
        public Room Room
        {
            get
            {
                return _room;
            }
            set
            {
                _room = value;
            }
        }

        public void Next()
        {
            _turnProvider.BeginNextTurn(this);
        }

        public bool Attack(IEnumerable<Character> a_characters)
        {
            return this.TurnProvider.BeginAttack(this, a_characters);
        }
    }
}
