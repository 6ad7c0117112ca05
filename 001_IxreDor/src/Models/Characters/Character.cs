/*
 * Models a game character on a room's tile grid. A controller drives it through the explicit
 * IControllable move methods. Each move looks up the target tilespace through TurnState, handles
 * room edges, map exits and blockers, fights enemies through TurnState.Attack, collects items and
 * then steps. Level drives the base attack, defense, speed and view distance; equipment-style
 * bonuses come from virtual hooks. The Speed value becomes a turn budget that ITurnTarget resets
 * and spends. When health hits zero the character is marked dead and raises Die. State moves
 * through BitDictionary serialization and game-data loading, and Beast is a Character preset to
 * the Beast faction.
 */
namespace IxreDor.Models.Characters
{
    using SupplamentalCL.Silverlight.Extensions;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using SupplamentalCL.Silverlight;
    using SupplamentalCL.Silverlight.Interfaces;
    using SupplamentalCL.Silverlight.ValueTypes;
    using SupplamentalCL.Silverlight.Practices;
    using SupplamentalCL.Utilities;
    using Controllers;
    using Graphics;
    using Common;
    using GameData;
    using Items;
    using Rooms;
    using TurnSystem;


    /// <summary>
    /// A character whose stats, turn budget and death state all come from fields below. Subclasses
    /// change behaviour through the virtual move, event and bonus hooks rather than by replacing
    /// the turn flow.
    /// </summary>
    [DebuggerDisplay("{Name} ({Level})")]
	public class Character : GameVisual, IControllable, IPositional, IROPositional, IStats, ITurnTarget
	{
        #region Members



        #region Constants ======================================================

        /// <summary>
        /// Base stat values for a fresh character. The attack and defend ranges are rebuilt from
        /// these in the Level setter, with level-based growth added on top.
        /// </summary>
        protected const int BaseMaxHP							= 100;
        protected const int BaseMaxMP							= 0;
	    protected const int BaseMinAttack						= 5;
	    protected const int BaseMaxAttack						= 10;
	    protected const int BaseMinDefend						= 5;
	    protected const int BaseMaxDefend  						= 10;

        protected const double SpeedIncrement                   = 0.1;
        protected const double ViewDistanceIncrement            = 0.1;
        /// <summary>
        /// Shared by IsHealthCritical, as the fraction below which health counts as critical, and
        /// by Rest, as the percent restored per idle turn.
        /// </summary>
        protected const double CriticalHPThreshold              = 0.05;



        #endregion // Constants


        private string m_strName;
		private Proclivity _standbyProclivity                   = Proclivity.Wander;
        private string _strID								    = "";
		/// <summary>
		/// Nullable so IsPositionSet can tell "never placed" apart from "placed at 0"; the
		/// PositionX and PositionY getters report 0 in both cases.
		/// </summary>
		private int? m_nPositionX;
		private int? m_nPositionY;
		private readonly bool _bIsSelected;
        private PaperDoll _paperDoll							= new PaperDoll();

        private ControllerBase _controllerBase					= null;
        private int _nLevel                                     = 1;
        /// <summary>
        /// Remaining actions this round. ResetTurns refills it from Speed, UseTurn decrements it,
        /// and death zeroes it.
        /// </summary>
        private Number _turns                                   = 0;
        private CharacterType _type;

        private bool _bIsDead                                   = false;

        /// <summary>
        /// Readonly because OnConstructStats subscribes to its CurrentHitsZero event once;
        /// replacing the instance would drop the death handler.
        /// </summary>
        private readonly ReserveStat _healthPoints              = new ReserveStat(BaseMaxHP);
        private readonly ReserveStat _magicPoints               = new ReserveStat(BaseMaxMP);

        /// <summary>
        /// Not readonly: the Level setter replaces both ranges whenever the level changes.
        /// </summary>
        private RangedStat _attack								= new RangedStat(BaseMinAttack, BaseMaxAttack);
        private RangedStat _defend								= new RangedStat(BaseMinDefend, BaseMaxDefend);
        private double _dSpeed                                  = 1;
        private double _dViewDistance                           = 6;
        #endregion // Members
		#region Constructor


		/// <summary>
		/// OnConstructStats is called explicitly here, so the zero-health handler is attached
		/// before any damage can be registered.
		/// </summary>
		public Character()
		{
            OnConstructStats();
			// The paper doll asks GetPaperDollComponents for its layers through this factory, so
			// subclasses supply sprite layers by overriding that method.
			_paperDoll.PaperDollComponentFactory = new DelegateFactory<System.Collections.Generic.IEnumerable<IPaperDollComponent>>(GetPaperDollComponents);
		}
		#endregion
        #region Getters / Setters

        #region IControllable

        public Proclivity StandbyProclivity
        {
            get { return _standbyProclivity; }
            set
            {
                _standbyProclivity = value;
                RaisePropertyChanged("StandbyProclivity");
            }
        }

        /// <summary>
        ///     Move the character north
        /// </summary>
        protected virtual bool MoveNorth(TurnState a_state)
        {
            if(a_state == null) return false;

            // Negative Y is up, so north looks one row above the current position.
            Tilespace tilespace = a_state.Room.GetTilespace(PositionX, PositionY-1);

            // A null tilespace means the target lies outside the room. Cardinal moves then hand
            // off to LeaveRoom, whose result becomes this move's result.
            if(tilespace == null)
                return LeaveRoom(a_state, CardinalDirection.North);
            else if(tilespace.IsMapExit)
            {
                // Stairs and portals raise their hook, but the character does not step onto them
                // and the call reports no move.
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            // Any occupant that IsEnemy rejects blocks the move, including same-faction characters
            // and every occupant when this character's type is neither Beast nor Player.
            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            
            // Lazily evaluated, so the enemy filter runs again both in Any and inside Attack.
            var enemies = tilespace.Characters.Where(IsEnemy);

            // Example: a Player stepping onto a tile holding one Beast calls Attack. If Attack
            // returns false the method returns true, so the turn is spent and the Player stays
            // put; otherwise items are collected and the Player steps in.
            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionY -= 1;
            return true;
        }
        /// <summary>
        ///     Move the character south
        /// </summary>
        protected virtual bool MoveSouth(TurnState a_state)
        {
            // Mirrors MoveNorth with the target row one below, since positive Y is down.
            if(a_state == null) return false;

            Tilespace tilespace = a_state.Room.GetTilespace(PositionX, PositionY+1);

            if(tilespace == null)
                return LeaveRoom(a_state, CardinalDirection.South);
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionY += 1;
            return true;
        }
        /// <summary>
        ///     Move the character west
        /// </summary>
        protected virtual bool MoveWest(TurnState a_state)
        {
            // Facing is set before the null check, so the sprite turns west even when the move is
            // rejected.
            PaperDoll.Facing = FacingDirection.West;
            if(a_state == null) return false;

            Tilespace tilespace = a_state.Room.GetTilespace(PositionX-1, PositionY);

            if(tilespace == null)
                return LeaveRoom(a_state, CardinalDirection.West);
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionX -= 1;
            return true;
        }
        /// <summary>
        ///     Move the character east
        /// </summary>
        protected virtual bool MoveEast(TurnState a_state)
        {
            // Same flow as MoveWest, one column to the right.
            PaperDoll.Facing = FacingDirection.East;
            if(a_state == null) return false;

            Tilespace tilespace = a_state.Room.GetTilespace(PositionX+1, PositionY);

            if(tilespace == null)
                return LeaveRoom(a_state, CardinalDirection.East);
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionX += 1;
            return true;
        }
        /// <summary>
        /// Diagonal moves follow the cardinal flow but return false on a null tilespace instead of
        /// calling LeaveRoom, so a diagonal step can never take a character out of the room.
        /// </summary>
        protected virtual bool MoveNorthEast(TurnState a_state)
        {
            PaperDoll.Facing = FacingDirection.East;
            if(a_state == null) return false;

            // Checks only the destination tile. The two orthogonal neighbours it passes between
            // are not looked at, so a diagonal step can cut between two blocking tiles.
            Tilespace tilespace = a_state.Room.GetTilespace(PositionX+1, PositionY-1);

            if(tilespace == null)
                return false;
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            // Both coordinates change, and each setter raises its own PositionX or PositionY
            // change notification.
            PositionX += 1;
            PositionY -= 1;//y is negative's up
            return true;
        }
        protected virtual bool MoveNorthWest(TurnState a_state)
        {
            // Diagonals that go west face the sprite west, matching MoveWest.
            PaperDoll.Facing = FacingDirection.West;
            if(a_state == null) return false;

            Tilespace tilespace = a_state.Room.GetTilespace(PositionX-1, PositionY-1);

            if(tilespace == null)
                return false;
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionX -= 1;
            PositionY -= 1;//y is negative's up
            return true;
        }
        protected virtual bool MoveSouthEast(TurnState a_state)
        {
            // Both southern diagonals face east or west by their horizontal part, as the northern
            // ones do.
            PaperDoll.Facing = FacingDirection.East;
            if(a_state == null) return false;

            Tilespace tilespace = a_state.Room.GetTilespace(PositionX+1, PositionY+1);

            if(tilespace == null)
                return false;
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionX += 1;
            PositionY += 1;
            return true;
        }
        protected virtual bool MoveSouthWest(TurnState a_state)
        {
            // Last of the eight moves; the explicit IControllable methods near the end of the
            // class route to these protected virtuals.
            PaperDoll.Facing = FacingDirection.West;
            if(a_state == null) return false;

            Tilespace tilespace = a_state.Room.GetTilespace(PositionX-1, PositionY+1);

            if(tilespace == null)
                return false;
            else if(tilespace.IsMapExit)
            {
                HitMapExit(tilespace);
                return false;
            }
            else if(tilespace.Blocks)
                return false;

            if(tilespace.Characters.Where(i => !IsEnemy(i)).Any()) return false;
            var enemies = tilespace.Characters.Where(IsEnemy);

            if(enemies.Any())
            {
                //Attack the enemy (return after if the enemy survives)
                if(!a_state.Attack(enemies)) return true;
            }
            
            //If there are items, then collect all available items
            if(tilespace.Items.Any())
                CollectItems(tilespace);

            PositionX -= 1;
            PositionY += 1;
            return true;
        }

        /// <summary>
        ///     Raises the relevant event for the tilespace's exit type  (i.e. up, down, portal)
        /// </summary>
        private void HitMapExit(Tilespace a_space)
        {
            // Checked in the order up stair, down stair, portal, so a tile flagged as more than
            // one only raises the first match. A map exit with none of the three flags raises
            // nothing.
            if(a_space.IsUpStair) HitUpStair(a_space);
            else if(a_space.IsDownStair) HitDownStair(a_space);
            else if(a_space.IsPortal) HitPortal(a_space);
        }

        /// <summary>
        ///     Character does nothing during their turn
        /// </summary>
        public virtual void Stay(TurnState a_state)
        {
            // Idling is not a no-op: it routes through Rest, which restores a slice of health.
            Rest();
        }

        #endregion // IControllable
        #region Other Control

        /// <summary>
        ///     Event: Character attempted to leave the room in a certain direction
        ///     @return	Was the event successful (if false, character won't move all turn)
        /// </summary>
        protected virtual bool LeaveRoom(TurnState a_state, CardinalDirection a_cardinalDirection)
        {
            // The base refuses every room exit, so an unspecialised character that walks off the
            // grid stays put and the move reports false.
            return false;
        }

        /// <summary>
        ///     Event: Character just walked onto a tilespace with items on it
        /// </summary>
        protected virtual void CollectItems(Tilespace a_space)
        {

        }

        /// <summary>
        ///     Event: Character hit the up-stairs
        /// </summary>
        protected virtual void HitUpStair(Tilespace a_space)
        {

        }
        /// <summary>
        ///     Event: Character hit the down stairs
        /// </summary>
        protected virtual void HitDownStair(Tilespace a_space)
        {

        }
        /// <summary>
        ///     Event: Character hit a portal
        /// </summary>
        protected virtual void HitPortal(Tilespace a_space)
        {

        }

        #endregion // Other Control
		#region Serialization

        /// <summary>
        ///  Grab the necessary binary values and shove them in a <see cref="SupplamentalCL.Utilities.BitDictionary"/>
        /// </summary>
        public override BitDictionary GetBinary()
        {
            // The base dictionary comes first, then this class adds its four keys. They must match
            // the names read back in ConsumeBinary.
            BitDictionary dict = base.GetBinary();

            dict.SetValue("ID", _strID);
            dict.SetValue("Name", m_strName);
            // Stored as the enum's integer value, so reordering CharacterType members changes how
            // saved data reads back.
            dict.SetValue("Type", (int)_type);

            dict.SetValue("Level", _nLevel);

            return dict;
        }
        /// <summary>
        ///     Digest the <paramref name="a_bitDictionary"/> for any necessary binary values
        /// </summary>
		public override void ConsumeBinary(BitDictionary a_bitDictionary, GameStreamContext a_readContext)
		{
            // The base is consumed before these keys, matching the write order in GetBinary.
            base.ConsumeBinary(a_bitDictionary, a_readContext);

            ID = a_bitDictionary.GetStringValue("ID");
            Name = a_bitDictionary.GetStringValue("Name");
            // A missing Type key falls back to CharacterType.Empty.
            Type = (CharacterType)a_bitDictionary.GetIntValue("Type", (int)CharacterType.Empty);

            // Goes through the Level setter, so a level other than the current one rebuilds
            // attack, defense, speed and view distance. Reading level 1 into a fresh character
            // hits the setter's equality early return and keeps the field-initialised stats.
            Level = a_bitDictionary.GetIntValue("Level", 1);
		}

		#endregion
        #region State

        public string ID
        {
            get
            {
                return _strID;
            }

            set
            {
                _strID = value;
                RaisePropertyChanged("ID");
            }
        }

        public bool IsPositionSet
        {
            get
            {
                // Both coordinates must have been assigned. Either getter alone returns 0 for an
                // unset value, so callers should check this first.
                return m_nPositionX.HasValue && m_nPositionY.HasValue;
            }
        }
        /// <summary>
        ///     Character's x position in the tilespace
        /// </summary>
		public int PositionX
		{
			get
			{
				return m_nPositionX ?? 0;
			}

			set
			{
				// Compares the nullable field with the new int. Assigning 0 to an unset position
				// gives null == 0, which is false, so the first assignment always stores the value
				// and raises both notifications.
				if(m_nPositionX == value) return;

				m_nPositionX = value;

                RaisePropertyChanged("PositionX");
                // IsPositionSet is derived from both coordinates, so each coordinate change also
                // notifies bindings of it.
                RaisePropertyChanged("IsPositionSet");
			}
		}
        /// <summary>
        ///     Character's y position in the tilespace
        /// </summary>
		public int PositionY
		{
			get
			{
				return m_nPositionY ?? 0;
			}

			set
			{
				if(m_nPositionY == value) return;

				m_nPositionY = value;

                RaisePropertyChanged("PositionY");
                RaisePropertyChanged("IsPositionSet");
			}
		}
        /// <summary>
        ///     Character's primary controller (user or AI)
        /// </summary>
		public ControllerBase Controller
		{
			get
			{
				return _controllerBase;
			}

			set
			{
				// Reassigning the same controller returns early, which skips both the notification
				// and re-pointing the controller's Target.
				if(_controllerBase == value)
					return;

				_controllerBase = value;

                RaisePropertyChanged("Controller");

                // This is the back-reference that lets the controller drive this character.
                if(_controllerBase != null) _controllerBase.Target = this;
			}
		}
        #endregion // State
        #region Identity

        /// <summary>
        ///     Name of the character for display
        /// </summary>
		public string Name
		{
			get
			{
				return m_strName;
			}

			set
			{
				m_strName = value;
                RaisePropertyChanged("Name");
			}
		}
        /// <summary>
        ///     Type of character  (or rather, faction)
        /// </summary>
		public CharacterType Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
                RaisePropertyChanged("Type");
			}
		}
        #endregion // Identity

        #region Visual

        /// <summary>
        ///     Character's collection of sprite layers (items, abilities, etc.)
        /// </summary>
        public PaperDoll PaperDoll
		{
			get
			{
				return _paperDoll;
			}

            private set
            {
                _paperDoll = value;

                RaisePropertyChanged("PaperDoll");
            }
		}
        /// <summary>
        ///     Is this character currently selected by the user
        /// </summary>
		public bool IsSelected
		{
			get
			{
				return _bIsSelected;
			}
		}

        public virtual bool IsEnemy(Character a_other)
        {
            // Only Beast and Player are hostile, and only to each other. Every other type, in
            // either role, is never an enemy, which makes all occupants block its moves.
            switch(Type)
            {
            case CharacterType.Beast:
                return a_other.Type == CharacterType.Player;
            case CharacterType.Player:
                return a_other.Type == CharacterType.Beast;
            }

            return false;
        }

        #endregion

        #endregion // Getters / Setters


		protected override void OnUpdateVisual()
		{
		}

        /// <summary>
        /// The base has no extra layers; subclasses override this to add equipment or ability
        /// sprites to the paper doll.
        /// </summary>
        protected virtual System.Collections.Generic.IEnumerable<IPaperDollComponent> GetPaperDollComponents()
        {
            return new IPaperDollComponent[] {};
        }
        protected override double GetOpacity()
        {
            // A character outside the field of view or dead is drawn fully transparent; otherwise
            // the base opacity applies.
            if(!InFieldOfView)
                return 0;
            else if(IsDead)
                return 0;

            return base.GetOpacity();
        }
        public override void Load(IGameDataProvider a_gameDataProvider)
		{
			// Reads from the provider's data element: id and name attributes, optional controller
			// and stats children, and a sprite child naming a resource.
			var element = a_gameDataProvider.Data;

			this.ID = (string)element.Attribute("id");
			this.Name = (string)element.Attribute("name");

            var controller = element.Element("controller");
            if(controller != null)
            {
                string proclivity = (string)controller.Element("standby-proclivity");
                // A missing standby-proclivity element gives a null string here; Proclivity.Wander
                // is passed to ToEnum as the fallback.
                StandbyProclivity = proclivity.ToEnum(Proclivity.Wander);
            }

			var stats = element.Element ("stats");
			if (stats != null)
            {
                var level = stats.Element("level");
                if(level != null)
                {
                    // A level element with no min or max attribute uses 1 for that bound, so an
                    // empty level element asks for a level between 1 and 1.
                    int nMin = (int?)level.Attribute("min") ?? 1;
                    int nMax = (int?)level.Attribute("max") ?? 1;

                    // The Level setter runs here and sets _dViewDistance from the level. The next
                    // assignment then overwrites it.
                    Level = Randomizer.Current.NextBiased(nMin, nMax, 0.4);
                }

                // Replaces the level-derived view distance with the level element's view-distance
                // child, or 6 when the level element or that child is absent. For example, a level
                // 5 character with no view-distance child ends with 6, not 6.4.
                _dViewDistance = (level != null ? (int?)level.Element("view-distance") : null) ?? 6;
			}

			// The sprite element's text names a resource fetched from the provider, and this
			// becomes the bottom layer of the paper doll.
			PaperDoll.BaseSprite = new Sprite(a_gameDataProvider.GetResource((string)element.Element ("sprite")));
		}

        /// <summary>
        /// Raised once the health reserve reports reaching zero, after IsDead is already true, so
        /// handlers see the character as dead.
        /// </summary>
        public event EventHandler Die;


        [OnConstruct]
        private void OnConstructStats()
        {
            // The health reserve signals zero through this event; that is the only path that sets
            // IsDead.
            _healthPoints.CurrentHitsZero += OnHealthPointsHitsZero;
        }

        public int Level
        {
            get
            {
                return _nLevel;
            }

            set
            {
                // Setting the current level again changes nothing, so it raises no notification
                // and does not rebuild stats.
                if(_nLevel == value)
                    return;

                _nLevel  = value;

                // Growth uses truncated powers. At level 4: Pow(4,1.5)=8 and Pow(8,1.5)≈22.6,
                // truncated to 22, so attack becomes 13 to 32. At level 1 it becomes 6 to 12,
                // above the field-initialised 5 to 10.
                _attack = new RangedStat(BaseMinAttack + (int)Math.Pow(Level, 1.5), BaseMaxAttack + (int)Math.Pow(Level * 2, 1.5));
                _defend = new RangedStat(BaseMinDefend + (int)Math.Pow(Level, 1.5), BaseMaxDefend + (int)Math.Pow(Level * 2, 1.5));
                // Speed goes up by 0.1 per level above 1, so level 4 gives 1.3; view distance
                // grows the same way from 6, giving 6.3.
                _dSpeed = 1 + (Level-1) * SpeedIncrement;
                _dViewDistance = 6 + (Level-1) * ViewDistanceIncrement;

                RaisePropertyChanged("Level");
            }
        }
        public int Turns
        {
            get
            {
                // Converts the remaining budget through double and truncates toward zero, so a
                // budget of 1.3 reports 1 turn.
                return (int)(double)_turns;
            }
        }

        public string DisplayName { get { return Name; } }

        public bool IsDead
        {
            get
            {
                return _bIsDead;
            }

            private set
            {
                _bIsDead = value;

                RaisePropertyChanged("IsDead");
            }
        }


        public ReserveStat HealthPoints
        {
            get
            {
                return _healthPoints;
            }
        }

        public bool IsHealthCritical
        {
            get
            {
                // Percent is compared against 0.05, so health under five percent of the maximum
                // counts as critical.
                return (double)_healthPoints.Percent < CriticalHPThreshold;
            }
        }

        public ReserveStat MagicPoints
        {
            get
            {
                return _magicPoints;
            }
        }
        
        public RangedStat Attack
        {
            get
            {
                // Public attack is the level-based range plus whatever GetAdditionalAttack
                // supplies; the IStats view further down returns the base range without that
                // bonus.
                return _attack + GetAdditionalAttack();
            }
        }

        public RangedStat Defend 
        {
            get
            {
                return _defend + GetAdditionalDefense();
            }
        }
        

        public double Speed
        {
            get
            {
                // Effective speed includes the subclass bonus, and ResetTurns reads it to size the
                // turn budget.
                return _dSpeed + GetAdditionalSpeed();
            }
        }
        
        public double ViewDistance
        {
            get
            {
                return _dViewDistance + GetAdditionalViewDistance();
            }
        }


        public virtual void RegisterWin(IStats a_opponent, Winnings a_winnings)
        {
        }

        public virtual void Rest()
        {
            // Passes the critical threshold, 0.05, as a percent, so each rest restores that share
            // of health through the reserve.
            HealthPoints.IncreaseByPercent((Percent)CriticalHPThreshold);
        }

        /// <summary>
        /// Bonus hooks for subclasses. The base adds nothing, so Attack, Defend, Speed and
        /// ViewDistance equal the level-derived values.
        /// </summary>
        protected virtual RangedStat GetAdditionalAttack() { return RangedStat.Empty; }
        protected virtual RangedStat GetAdditionalDefense() { return RangedStat.Empty; }

        protected virtual double GetAdditionalSpeed() { return 0; }
        protected virtual double GetAdditionalViewDistance() { return 0; }

        public virtual void RegisterDefence(int a_nDamage, Character a_other)
        {
            // Damage goes straight into the reserve. Reaching zero raises CurrentHitsZero, which
            // marks the character dead through OnHealthPointsHitsZero.
            HealthPoints.Current -= a_nDamage;
        }

        public virtual void RegisterAttack(int a_nDamage, Character a_other)
        {
            
        }

        private void OnHealthPointsHitsZero(object sender, EventArgs e)
        {
            // The budget is cleared before IsDead is set. Once dead, ResetTurns and UseTurn return
            // early, so the budget stays at 0.
            _turns = 0;
            IsDead = true;

            RaiseDie();
        }

        private void RaiseDie()
        {
            // Null when no handler has subscribed, so raising is skipped.
            if(Die != null)
                Die(this, EventArgs.Empty);
        }
        #region Explicit Interface Implementation

        /// <summary>
        /// The controller-facing entry points only forward to the protected virtuals, so subclasses
        /// change movement by overriding those.
        /// </summary>
        bool IControllable.MoveNorth(TurnState a_state)
        {
            return MoveNorth(a_state);
        }

        bool IControllable.MoveSouth(TurnState a_state)
        {
            return MoveSouth(a_state);
        }

        bool IControllable.MoveWest(TurnState a_state)
        {
            return MoveWest(a_state);
        }

        bool IControllable.MoveEast(TurnState a_state)
        {
            return MoveEast(a_state);
        }

        bool IControllable.MoveNorthEast(TurnState a_state)
        {
            return MoveNorthEast(a_state);
        }

        bool IControllable.MoveNorthWest(TurnState a_state)
        {
            return MoveNorthWest(a_state);
        }

        bool IControllable.MoveSouthEast(TurnState a_state)
        {
            return MoveSouthEast(a_state);
        }

        bool IControllable.MoveSouthWest(TurnState a_state)
        {
            return MoveSouthWest(a_state);
        }

        void IControllable.Stay(TurnState a_state)
        {
            Stay(a_state);
        }

        IReserveStat<int> IStats.HealthPoints
        {
            get
            {
                return HealthPoints;
            }
        }

        IReserveStat<int> IStats.MagicPoints
        {
            get
            {
                return MagicPoints;
            }
        }

        IRangedStat<int> IStats.Attack
        {
            get
            {
                // Returns the bare level-based range without GetAdditionalAttack, unlike the
                // public Attack property; the same holds for Defend below.
                return _attack;
            }
        }

        IRangedStat<int> IStats.Defend
        {
            get
            {
                return _defend;
            }
        }

        void ITurnTarget.ResetTurns()
        {
            if(IsDead)
                return;

            // Refills the budget from effective Speed, bonuses included. For example, speed 1.3 is
            // stored as 1.3, so Turns reads 1.
            _turns = (Number)Speed;
        }
        void ITurnTarget.UseTurn()
        {
            if(IsDead)
                return;

            // Spends one action. Dead characters are skipped, so their budget stays at the zero
            // set on death.
            --_turns;
        }

        IStats IControllable.Stats
        {
            get
            {
                // The character is its own stats object, so controllers reach health, magic,
                // attack and defend through this view.
                return this;
            }
        }

        #endregion // Explicit Interface Implementation
    }

    public class Beast : Character
    {
        public Beast()
        {
            // Only the faction differs: being a Beast makes IsEnemy treat Player characters as
            // enemies and everyone else as blockers.
            Type = CharacterType.Beast;
        }
    }
}
