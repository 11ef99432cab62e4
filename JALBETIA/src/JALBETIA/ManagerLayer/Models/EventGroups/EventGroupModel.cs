/*
 * Holds the configuration of one event group: a named set of sensors and actors with priority,
 * start delay and group id, plus type-specific settings in the nested SHEV, Time, Vent and Weather
 * classes. getNewModel builds the subclass for an EventGroupController.Type. Because the
 * constructor is private, only these nested classes can derive, and each one sets the shared type
 * field that addSensor, addActor and mergeGroup check. Sensors and actors are added without
 * duplicates, then grouped or filtered by CAN id and module type, and packed into 16-bit ids whose
 * high byte is a CAN id and low byte a module id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIALIB.Konfig;

namespace JALBETIA.ManagerLayer.Models.EventGroups
{
    [Serializable]
    public abstract class EventGroupModel
    {
        #region Fields
        private string mName;
        private string mDescription = "";
        /// <summary>
        /// Starts at one, the lowest value the priority setter accepts.
        /// </summary>
        private decimal mPriority = Decimal.One;
        private decimal mStartDelay;
        private List<IAuSensorActor> mSensors = new List<IAuSensorActor>();
        private List<IAuSensorActor> mActors = new List<IAuSensorActor>();
        /// <summary>
        /// Set only by the nested subclasses' constructors and read through type.
        /// </summary>
        private EventGroupController.Type mType;
        /// <summary>
        /// -1 until a group id is assigned.
        /// </summary>
        private int mGroupId = -1;
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so only the nested SHEV, Time, Vent and Weather classes can call it; the name
        /// is stored as given.
        /// </summary>
        private EventGroupModel(string name)
        {
            mName = name;
        }
        #endregion

        #region Propertys
        public List<IAuSensorActor> actors
        {
            get { return mActors; }
            set { mActors = value; }
        }

        public String description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public int groupId
        {
            get { return mGroupId; }
            set { mGroupId = value; }
        }

        /// <summary>
        /// Computed on each read by checkSuper.
        /// </summary>
        public bool isSuperGroup
        {
            get {
                return checkSuper();
            }
        }

        public String name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Priority never reads below one: the setter raises anything under one to one, so 0.5
        /// becomes 1, and the getter also reports a stored zero as one.
        /// </summary>
        public Decimal priority
        {
            get {
                if(mPriority == Decimal.Zero)
                    return Decimal.One;
                else
                    return mPriority;
            }
            set {
                if(value < Decimal.One)
                    mPriority = Decimal.One;
                else
                    mPriority = value;
            }
        }

        public List<IAuSensorActor> sensors
        {
            get { return mSensors; }
            set { mSensors = value; }
        }

        public Decimal startDelay
        {
            get { return mStartDelay; }
            set { mStartDelay = value; }

        }

        public EventGroupController.Type type
        {
            get { return mType; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns null for a type not in the switch. A TIME group starts with CAN id 0, which
        /// Time.canId can change later.
        /// </summary>
        public static EventGroupModel getNewModel(EventGroupController.Type type, String name)
        {
            EventGroupModel model = null;

            switch(type)
            {
                case EventGroupController.Type.SHEV:
                    model = new SHEV(name);
                    break;
                case EventGroupController.Type.VENT:
                    model = new Vent(name);
                    break;
                case EventGroupController.Type.WEATHER:
                    model = new Weather(name);
                    break;
                case EventGroupController.Type.TIME:
                    model = new Time(name, 0);
                    break;
            }

            return model;
        }

        /// <summary>
        /// Compares two models property by property through reflection, pairing properties by their
        /// position in each type's GetProperties result; eventGroupModel must not be null. Values
        /// go through object.Equals, except when both are IAuSensorActor lists of equal size, which
        /// are matched as unordered collections.
        /// </summary>
        public bool equals(EventGroupModel eventGroupModel)
        {
            PropertyInfo[] A = this.GetType().GetProperties();
            PropertyInfo[] B = eventGroupModel.GetType().GetProperties();

            if(A.Length != B.Length)
                return false;

            for(int i = 0; i < this.GetType().GetProperties().Length; i++)
            {
                object a = A[i].GetValue(this, null);
                object b = B[i].GetValue(eventGroupModel, null);
                List<IAuSensorActor> sensorsA = a as List<IAuSensorActor>;
                List<IAuSensorActor> sensorsB = b as List<IAuSensorActor>;
                // The second list is copied so that matched elements can be removed without
                // touching the other model.
                if(sensorsB != null)
                    sensorsB = new List<IAuSensorActor>(sensorsB);
                // Lists of different length, or a list against null, fall through to object.Equals
                // below, which is false for two distinct list objects.
                if(sensorsA != null && sensorsB != null && sensorsA.Count == sensorsB.Count)
                {
                    for(int j = 0; j < sensorsA.Count; j++)
                    {
                        for(int k = 0; k < sensorsB.Count; k++)
                        {
                            // Each element of A consumes the first equal element of the copy, so
                            // duplicates must occur equally often: [s1, s1] against [s1, s2] fails
                            // when the second s1 finds only s2 left.
                            if(sensorsA[j].equals(sensorsB[k]))
                            {
                                sensorsB.Remove(sensorsB[k]);
                                break;
                            }
                            else if(k == sensorsB.Count - 1)
                            {
                                // Reached when even the last remaining element of the copy did not
                                // match, so this element of A has no partner.
                                return false;
                            }
                        }
                    }
                }
                else if(!Equals(a, b))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Lists each CAN id once, sensors first and then actors, in first-seen order; null entries
        /// and null modules are skipped.
        /// </summary>
        public List<Byte> getAllInvolvedCanIds()
        {
            List<Byte> canIds = new List<Byte>();
            foreach(IAuSensorActor sa in mSensors)
            {
                if(sa != null && sa.module != null && !canIds.Contains(sa.module.canId))
                    canIds.Add(sa.module.canId);
            }
            foreach(IAuSensorActor sa in mActors)
            {
                if(sa != null && sa.module != null && !canIds.Contains(sa.module.canId))
                    canIds.Add(sa.module.canId);
            }
            return canIds;
        }

        /// <summary>
        /// Returns all actors mapped by the CAN id of their boards
        /// </summary>
        public Dictionary<Byte, List<IAuSensorActor>> getCanIdSortedActors()
        {
            Dictionary<byte, List<IAuSensorActor>> sortedActors = new Dictionary<byte, List<IAuSensorActor>>();
            foreach(IAuSensorActor a in this.actors)
            {
                // Expects every actor to have a non-null module; within each CAN id, actors keep
                // their list order.
                if(!sortedActors.ContainsKey(a.module.canId))
                    sortedActors.Add(a.module.canId, new List<IAuSensorActor>());
                sortedActors[a.module.canId].Add(a);
            }
            return sortedActors;
        }

        /// <summary>
        /// Returns all sensors mapped by the CAN id of their boards
        /// </summary>
        public Dictionary<Byte, List<IAuSensorActor>> getCanIdSortedSensors()
        {
            Dictionary<byte, List<IAuSensorActor>> sortedSensors = new Dictionary<byte, List<IAuSensorActor>>();
            foreach(IAuSensorActor a in this.sensors)
            {
                // Same grouping as getCanIdSortedActors, applied to sensors; every sensor needs a
                // non-null module.
                if(!sortedSensors.ContainsKey(a.module.canId))
                    sortedSensors.Add(a.module.canId, new List<IAuSensorActor>());
                sortedSensors[a.module.canId].Add(a);
            }
            return sortedSensors;
        }

        public override String ToString()
        {
            return this.mName;
        }

        /// <summary>
        /// Accepts only a non-null actor whose event group type matches this group's type; an actor
        /// already present according to IAuSensorActor.equals is ignored, so the list holds no
        /// duplicates.
        /// </summary>
        internal void addActor(IAuSensorActor actor)
        {
            if(actor != null && actor.getEventGroupType() == this.mType)
            {
                foreach(IAuSensorActor a in actors)
                {
                    if(a.equals(actor))
                        return;
                }
                this.actors.Add(actor);
            }
        }

        /// <summary>
        /// Same rules as addActor, applied to the sensor list.
        /// </summary>
        internal void addSensor(IAuSensorActor sensor)
        {
            if(sensor != null && sensor.getEventGroupType() == this.mType)
            {
                foreach(IAuSensorActor s in sensors)
                {
                    if(s.equals(sensor))
                        return;
                }
                this.sensors.Add(sensor);
            }
        }

        /// <summary>
        /// Matches the sensor/actor type only; unlike getSensorsFromType, there is no CAN id
        /// filter.
        /// </summary>
        internal List<IAuSensorActor> getActorsFromType(AuSensorActorType type)
        {
            List<IAuSensorActor> actorsOut = new List<IAuSensorActor>();
            foreach(IAuSensorActor a in actors)
            {
                if(a.getSensorActorType() == type)
                    actorsOut.Add(a);
            }
            return actorsOut;
        }

        /// <summary>
        /// Builds 16-bit ids for actors whose module type is in type. The high byte is the module's
        /// CAN id, or 0 when that CAN id equals localCanID, and the low byte is the module id. For
        /// example, CAN id 3 and module id 5 with local 1 give (3 &lt;&lt; 8) + 5 = 773; with local
        /// 3 the same actor gives 5. Each id appears once.
        /// </summary>
        internal List<UInt16> getActorsIdsByModuleType(byte localCanID, params StandardModuleModel.ModuleType[] type)
        {
            List<UInt16> actorIds = new List<ushort>();
            foreach(IAuSensorActor a in mActors)
            {
                int c;
                if(a.module.canId != localCanID)
                    c = a.module.canId;
                else
                    c = 0;
                UInt16 id = (ushort)(((UInt16)c << 8) + a.module.id);
                if(type.Contains(a.module.type) && !actorIds.Contains(id))
                    actorIds.Add(id);
            }
            return actorIds;
        }

        /// <summary>
        /// Keeps only sensors on the board whose CAN id equals localCanID.
        /// </summary>
        internal List<IAuSensorActor> getSensorsFromType(byte localCanID, AuSensorActorType type)
        {
            List<IAuSensorActor> sensorsOut = new List<IAuSensorActor>();
            foreach(IAuSensorActor a in sensors)
            {
                if(a.getSensorActorType() == type && a.module.canId == localCanID)
                    sensorsOut.Add(a);
            }
            return sensorsOut;
        }

        /// <summary>
        /// Returns bare module ids without a CAN id, each once, so equal module ids on different
        /// boards collapse into one entry.
        /// </summary>
        internal List<UInt16> getSensorsIdsByModuleType(params StandardModuleModel.ModuleType[] type)
        {
            List<UInt16> list = new List<ushort>();
            foreach(IAuSensorActor a in this.mSensors)
            {
                if(a.module != null && type.Contains(a.module.type) && !list.Contains(a.module.id))
                    list.Add(a.module.id);
            }
            return list;
        }

        /// <summary>
        /// Always puts the CAN id in the high byte, even for the local board: CAN id 2 and module
        /// id 7 give (2 &lt;&lt; 8) + 7 = 519.
        /// </summary>
        internal List<UInt16> getSensorsIdsByModuleTypeGlobalized(params StandardModuleModel.ModuleType[] type)
        {
            List<UInt16> list = new List<ushort>();
            foreach(IAuSensorActor a in this.mSensors)
            {
                if(a.module != null && type.Contains(a.module.type) && !list.Contains((ushort)((a.module.canId << 8) + a.module.id)))
                    list.Add((ushort)((a.module.canId << 8) + a.module.id));
            }
            return list;
        }

        /// <summary>
        /// Folds another group of the same type into this one; for a different type nothing
        /// changes. The other group's sensors are appended as they are, without addSensor's
        /// duplicate check, actors are not merged, and the higher priority wins.
        /// </summary>
        internal void mergeGroup(EventGroupModel eventGroupModel)
        {
            if(this.type == eventGroupModel.type)
            {
                this.sensors.AddRange(eventGroupModel.sensors);
                priority = priority < eventGroupModel.priority ? eventGroupModel.priority : priority;
                // The casts below hold because both types were checked equal and each nested class
                // sets its own type in its constructor.
                switch(this.type)
                {
                    // SHEV: alarm set, alarm reset and close-on-reset stay enabled only if both
                    // groups allow them; the direction counts as inverted if either group inverts
                    // it.
                    case EventGroupController.Type.SHEV:
                        ((SHEV)this).isCanSetAlarm = ((SHEV)this).isCanSetAlarm && ((SHEV)eventGroupModel).isCanSetAlarm;
                        ((SHEV)this).isCanResetAlarm = ((SHEV)this).isCanResetAlarm && ((SHEV)eventGroupModel).isCanResetAlarm;
                        ((SHEV)this).isClosedWhenReset = ((SHEV)this).isClosedWhenReset && ((SHEV)eventGroupModel).isClosedWhenReset;
                        ((SHEV)this).isDirectionInverted = ((SHEV)this).isDirectionInverted || ((SHEV)eventGroupModel).isDirectionInverted;
                        break;
                    // Vent: opening and closing are allowed only if both groups allow them. The
                    // lower opening speed, closing speed and opening streak win, the higher
                    // closing streak wins, silent mode is on if either group has it, and a timer
                    // of 0 takes the other group's timer.
                    case EventGroupController.Type.VENT:
                        ((Vent)this).canClose = ((Vent)this).canClose && ((Vent)eventGroupModel).canClose;
                        ((Vent)this).canOpen = ((Vent)this).canOpen && ((Vent)eventGroupModel).canOpen;
                        ((Vent)this).closeingSpeed = ((Vent)this).closeingSpeed > ((Vent)eventGroupModel).closeingSpeed ? ((Vent)eventGroupModel).closeingSpeed : ((Vent)this).closeingSpeed;
                        ((Vent)this).closeingStreak = ((Vent)this).closeingStreak < ((Vent)eventGroupModel).closeingStreak ? ((Vent)eventGroupModel).closeingStreak : ((Vent)this).closeingStreak;
                        ((Vent)this).isTipTronicSilentMode = ((Vent)this).isTipTronicSilentMode || ((Vent)eventGroupModel).isTipTronicSilentMode;
                        ((Vent)this).openingSpeed = ((Vent)this).openingSpeed > ((Vent)eventGroupModel).openingSpeed ? ((Vent)eventGroupModel).openingSpeed : ((Vent)this).openingSpeed;
                        ((Vent)this).openingStreak = ((Vent)this).openingStreak > ((Vent)eventGroupModel).openingStreak ? ((Vent)eventGroupModel).openingStreak : ((Vent)this).openingStreak;
                        ((Vent)this).timerClose = ((Vent)this).timerClose == 0 ? ((Vent)eventGroupModel).timerClose : ((Vent)this).timerClose;
                        ((Vent)this).timerOpen = ((Vent)this).timerOpen == 0 ? ((Vent)eventGroupModel).timerOpen : ((Vent)this).timerOpen;
                        break;
                    // Weather: the lower closing speed and the higher closing streak win.
                    case EventGroupController.Type.WEATHER:
                        ((Weather)this).closeingSpeed = ((Weather)this).closeingSpeed > ((Weather)eventGroupModel).closeingSpeed ? ((Weather)eventGroupModel).closeingSpeed : ((Weather)this).closeingSpeed;
                        ((Weather)this).closeingStreak = ((Weather)this).closeingStreak < ((Weather)eventGroupModel).closeingStreak ? ((Weather)eventGroupModel).closeingStreak : ((Weather)this).closeingStreak;
                        break;
                }
            }
        }

        /// <summary>
        /// Removes only the first actor equal to value; the break ends the loop right after Remove,
        /// before the enumerator would see the changed list.
        /// </summary>
        internal void removeActor(IAuSensorActor value)
        {
            foreach(IAuSensorActor actor in mActors)
            {
                if(value.equals(actor))
                {
                    mActors.Remove(actor);
                    break;
                }
            }
        }

        /// <summary>
        /// Same as removeActor, for the sensor list.
        /// </summary>
        internal void removeSensor(IAuSensorActor value)
        {
            foreach(IAuSensorActor sensor in mSensors)
            {
                if(value.equals(sensor))
                {
                    mSensors.Remove(sensor);
                    break;
                }
            }
        }

        private bool checkSuper()
        {
            List<byte> superList = new List<byte>();
            foreach(IAuSensorActor a in mActors)
            {
                if(a.module != null && !superList.Contains(a.module.canId))
                    superList.Add(a.module.canId);
            }
            foreach(IAuSensorActor s in mSensors)
            {
                if(s.module != null && !superList.Contains(s.module.canId))
                    superList.Add(s.module.canId);
            }
            // The result depends only on the group type: TIME gives false and every other type
            // gives true.
            if(this.type == EventGroupController.Type.TIME)
                return false;
            return true;
        }
        #endregion

        #region Sub Classes
        [Serializable]
        public class SHEV : EventGroupModel
        {
            #region Fields
            /// <summary>
            /// SHEV defaults: closed on reset, direction not inverted, alarm set and reset both
            /// allowed.
            /// </summary>
            private bool mIsClosedWhenReset = true;
            private bool mIsDirectionInverted = false;
            private bool mIsCanSetAlarm = true;
            private bool mIsCanResetAlarm = true;
            #endregion

            #region Constructors
            public SHEV(String name)
                : base(name)
            {
                this.mType = EventGroupController.Type.SHEV;
            }
            #endregion

            #region Propertys
            public bool isCanResetAlarm
            {
                get { return mIsCanResetAlarm; }
                set { mIsCanResetAlarm = value; }
            }

            public bool isCanSetAlarm
            {
                get { return mIsCanSetAlarm; }
                set { mIsCanSetAlarm = value; }
            }

            public bool isClosedWhenReset
            {
                get { return mIsClosedWhenReset; }
                set { mIsClosedWhenReset = value; }
            }

            public bool isDirectionInverted
            {
                get { return mIsDirectionInverted; }
                set { mIsDirectionInverted = value; }
            }
            #endregion
        }

        [Serializable]
        public class Time : EventGroupModel
        {
            #region Fields
            /// <summary>
            /// CAN id of the board this time group belongs to; outside code can only write it,
            /// through canId, and getAllInvolvedCanIds reads it.
            /// </summary>
            private ushort mCanId;
            private decimal mHour;
            private decimal mMinute;
            private TIME_ACTION mAction;
            private Vent mTimedGroup;
            private List<DayOfWeek> mAffectedDays = new List<DayOfWeek>();
            #endregion

            #region Constructors
            public Time(String name, ushort canId)
                : base(name)
            {
                this.mType = EventGroupController.Type.TIME;
                this.mCanId = canId;
            }
            #endregion

            #region Propertys
            public TIME_ACTION action
            {
                get { return mAction; }
                set { mAction = value; }
            }

            public List<DayOfWeek> affectedDays
            {
                get { return mAffectedDays; }
                set { mAffectedDays = value; }
            }

            public ushort canId
            {
                set { mCanId = value; }
            }

            public decimal hour
            {
                get { return mHour; }
                set { mHour = value; }
            }

            public decimal minute
            {
                get { return mMinute; }
                set { mMinute = value; }
            }

            /// <summary>
            /// Packs the time as hhmm: hour 7 and minute 30 read as 730. The setter splits the
            /// value with integer division and remainder, so 730 becomes hour 7 and minute 30; no
            /// range check is made.
            /// </summary>
            public ushort time
            {
                get { return (ushort)((hour * 100) + minute); }
                set
                {
                    mHour = (value / 100);
                    mMinute = (value % 100);
                }
            }

            public Vent timedGroup
            {
                get { return mTimedGroup; }
                set { mTimedGroup = value; }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Days are visited in DayOfWeek value order, Sunday first, joined with a comma and
            /// space, and translated through Languages with keys such as _MONDAY; with no affected
            /// day the result is empty.
            /// </summary>
            public String getAffectedDaysToString()
            {
                String affDays = "";
                foreach(DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    if(this.isDayAffected(day))
                    {
                        if(affDays.Length != 0)
                            affDays += ", ";
                        affDays += Languages.getString("_" + day.ToString().ToUpper());
                    }
                }

                return affDays;
            }

            /// <summary>
            /// Declared without override, so it hides the base method: only calls made through a
            /// Time reference return this single CAN id, cut to a byte, instead of the sensor and
            /// actor CAN ids.
            /// </summary>
            public List<Byte> getAllInvolvedCanIds()
            {
                return new List<Byte>() { (Byte)mCanId };
            }

            /// <summary>
            /// Bit mask with Monday in bit 0 up to Sunday in bit 6; Monday and Friday give
            /// 0b0001_0001 = 17.
            /// </summary>
            public ushort getDays()
            {
                UInt16 days = 0;
                if(this.isDayAffected(DayOfWeek.Monday))
                    days |= 0b0000_0001;
                if(this.isDayAffected(DayOfWeek.Tuesday))
                    days |= 0b0000_0010;
                if(this.isDayAffected(DayOfWeek.Wednesday))
                    days |= 0b0000_0100;
                if(this.isDayAffected(DayOfWeek.Thursday))
                    days |= 0b0000_1000;
                if(this.isDayAffected(DayOfWeek.Friday))
                    days |= 0b0001_0000;
                if(this.isDayAffected(DayOfWeek.Saturday))
                    days |= 0b0010_0000;
                if(this.isDayAffected(DayOfWeek.Sunday))
                    days |= 0b0100_0000;
                return days;
            }

            /// <summary>
            /// Add appends the day even when it is already present, and Remove drops only one
            /// occurrence, so after two adds the day stays in the list after one removal.
            /// </summary>
            public void includeAffectedDay(DayOfWeek day, Boolean add)
            {
                if(add)
                    mAffectedDays.Add(day);
                else
                    mAffectedDays.Remove(day);
            }

            public bool isDayAffected(DayOfWeek day)
            {
                return mAffectedDays.Contains(day);
            }

            /// <summary>
            /// Reverse of getDays: each of the seven low bits adds or removes its day, so a mask of
            /// 17 applied to an empty list yields Monday and Friday; bits above bit 6 are ignored.
            /// </summary>
            public void setDays(ushort days)
            {
                this.includeAffectedDay(DayOfWeek.Monday, (days & 0b0000_0001) == 0b0000_0001);
                this.includeAffectedDay(DayOfWeek.Tuesday, (days & 0b0000_0010) == 0b0000_0010);
                this.includeAffectedDay(DayOfWeek.Wednesday, (days & 0b0000_0100) == 0b0000_0100);
                this.includeAffectedDay(DayOfWeek.Thursday, (days & 0b0000_1000) == 0b0000_1000);
                this.includeAffectedDay(DayOfWeek.Friday, (days & 0b0001_0000) == 0b0001_0000);
                this.includeAffectedDay(DayOfWeek.Saturday, (days & 0b0010_0000) == 0b0010_0000);
                this.includeAffectedDay(DayOfWeek.Sunday, (days & 0b0100_0000) == 0b0100_0000);
            }
            #endregion

            #region Sub Classes
            public enum TIME_ACTION
            {
                OPEN,
                CLOSE,
                PRIO_RESET
            }
            #endregion
        }

        [Serializable]
        public class Vent : EventGroupModel
        {
            #region Fields
            private bool mIsTipTronicSilentMode;
            /// <summary>
            /// Vent defaults: opening streak, both speeds and TipTronic streak 100, closing streak
            /// 0, opening and closing allowed, both timers 0.
            /// </summary>
            private decimal mOpeningStreak = new Decimal(100);
            private decimal mCloseingStreak;
            private decimal mOpeningSpeed = new Decimal(100);
            private decimal mCloseingSpeed = new Decimal(100);
            private decimal mTipTronicStreak = new Decimal(100);
            private bool mCanOpen = true;
            private bool mCanClose = true;
            private int mTimerOpen;
            private int mTimerClose;
            #endregion

            #region Constructors
            public Vent(String name)
                : base(name)
            {
                this.mType = EventGroupController.Type.VENT;
            }
            #endregion

            #region Propertys
            public bool canClose
            {
                get { return mCanClose; }
                set { mCanClose = value; }

            }

            public bool canOpen
            {
                get { return mCanOpen; }
                set { mCanOpen = value; }
            }

            public decimal closeingSpeed
            {
                get { return mCloseingSpeed; }
                set { mCloseingSpeed = value; }
            }

            public decimal closeingStreak
            {
                get { return mCloseingStreak; }
                set { mCloseingStreak = value; }
            }

            public bool isTipTronicSilentMode
            {
                get { return mIsTipTronicSilentMode; }
                set { mIsTipTronicSilentMode = value; }
            }

            public decimal openingSpeed
            {
                get { return mOpeningSpeed; }
                set { mOpeningSpeed = value; }
            }

            public decimal openingStreak
            {
                get { return mOpeningStreak; }
                set { mOpeningStreak = value; }
            }

            public int timerClose
            {
                get { return mTimerClose; }
                set { mTimerClose = value; }
            }

            public int timerOpen
            {
                get { return mTimerOpen; }
                set { mTimerOpen = value; }
            }

            public decimal tipTronicStreak
            {
                get { return mTipTronicStreak; }
                set { mTipTronicStreak = value; }
            }
            #endregion


            #region Methods
            /// <summary>
            /// Fixed command words, 1 for close and 0 for open; the IDM variants carry speed and
            /// streak instead.
            /// </summary>
            internal ushort getCommandClose()
            {
                return (UInt16)1;
            }
            internal ushort getCommandCloseIDM()
            {
                // The high byte comes from closeingSpeed and the low part from closeingStreak +
                // 128, since + binds before |; decimals are truncated to int. Speed 100 and streak
                // 0 give (100 << 8) | 128 = 25728.
                return (UInt16)(((int)closeingSpeed << 8) | (int)closeingStreak + 128);
            }

            internal ushort getCommandOpen()
            {
                return (UInt16)0;
            }
            internal ushort getCommandOpenIDM()
            {
                // Same layout for opening: speed 100 and streak 100 give 25600 | 228 = 25828.
                return (UInt16)(((int)openingSpeed << 8) | (int)openingStreak + 128);
            }
            #endregion
        }

        [Serializable]
        public class Weather : EventGroupModel
        {
            #region Fields
            /// <summary>
            /// Weather defaults: closing speed 100, closing streak 0.
            /// </summary>
            private decimal mCloseingSpeed = new Decimal(100);
            private decimal mCloseingStreak;
            #endregion

            #region Constructors
            public Weather(String name)
                : base(name)
            {
                this.mType = EventGroupController.Type.WEATHER;
            }
            #endregion

            #region Propertys
            public decimal closeingSpeed
            {
                get { return mCloseingSpeed; }
                set { mCloseingSpeed = value; }
            }

            public decimal closeingStreak
            {
                get { return mCloseingStreak; }
                set { mCloseingStreak = value; }
            }
            #endregion
        }
        #endregion
    }
}
