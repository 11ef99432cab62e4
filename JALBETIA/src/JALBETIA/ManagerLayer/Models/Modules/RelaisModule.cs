/*
 * Builds the default model of a six-relay module, typed ModuleType.RM6, and looks up its relay
 * actors. The constructor seeds five settings per relay. It then creates one SimpleRelaisActor per
 * relay for each of the SHEV, WEATHER and NONE groups, plus open, close and stop actors in the
 * VENT group, and sets mLiveValues to input, output and LED placeholders. getActor later picks one
 * of those actors by relay id, event group and function. Fault evaluation choices are wrapped in
 * the nested FaultEvaluationOption, which holds one RelaisOption member.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;
using System;
using System.Collections.Generic;

namespace JALBETIA.ManagerLayer.Models.Modules
{
    [Serializable()]
    public class RelaisModule : StandardModuleModel
    {
        /// <summary>
        /// Relay count used by all four actor loops. The R1 to R6 settings and live-value keys are
        /// written out by hand and do not follow it.
        /// </summary>
        public static int SIMPLE_RELAIS_COUNT = 6;

        public RelaisModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, Object>> liveData = null) : base(name, id, canId, liveData)
        {
            mType = ModuleType.RM6;

            // Each relay gets its own new List<byte> for fault targets, so adding a target to one
            // relay never changes another. The timer is decimal and the two signal flags are bool.
            mSpecificValues.Add(ConfigItems.MODULE.RM_R1_COLLECTED_SIGNAL, false);
            // Evaluation starts at NONE in a fresh wrapper per relay; wrappers compare by their
            // RelaisOption through FaultEvaluationOption.Equals.
            mSpecificValues.Add(ConfigItems.MODULE.RM_R1_FAULT_EVALUATION, new FaultEvaluationOption(RelaisModule.RelaisOption.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.RM_R1_FAULT_TARGETS, new List<byte>());
            mSpecificValues.Add(ConfigItems.MODULE.RM_R1_TIMED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R1_TIMER, (decimal)0);

            mSpecificValues.Add(ConfigItems.MODULE.RM_R2_COLLECTED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R2_FAULT_EVALUATION, new FaultEvaluationOption(RelaisModule.RelaisOption.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.RM_R2_FAULT_TARGETS, new List<byte>());
            mSpecificValues.Add(ConfigItems.MODULE.RM_R2_TIMED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R2_TIMER, (decimal)0);

            mSpecificValues.Add(ConfigItems.MODULE.RM_R3_COLLECTED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R3_FAULT_EVALUATION, new FaultEvaluationOption(RelaisModule.RelaisOption.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.RM_R3_FAULT_TARGETS, new List<byte>());
            mSpecificValues.Add(ConfigItems.MODULE.RM_R3_TIMED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R3_TIMER, (decimal)0);

            mSpecificValues.Add(ConfigItems.MODULE.RM_R4_COLLECTED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R4_FAULT_EVALUATION, new FaultEvaluationOption(RelaisModule.RelaisOption.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.RM_R4_FAULT_TARGETS, new List<byte>());
            mSpecificValues.Add(ConfigItems.MODULE.RM_R4_TIMED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R4_TIMER, (decimal)0);

            mSpecificValues.Add(ConfigItems.MODULE.RM_R5_COLLECTED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R5_FAULT_EVALUATION, new FaultEvaluationOption(RelaisModule.RelaisOption.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.RM_R5_FAULT_TARGETS, new List<byte>());
            mSpecificValues.Add(ConfigItems.MODULE.RM_R5_TIMED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R5_TIMER, (decimal)0);

            mSpecificValues.Add(ConfigItems.MODULE.RM_R6_COLLECTED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R6_FAULT_EVALUATION, new FaultEvaluationOption(RelaisModule.RelaisOption.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.RM_R6_FAULT_TARGETS, new List<byte>());
            mSpecificValues.Add(ConfigItems.MODULE.RM_R6_TIMED_SIGNAL, false);
            mSpecificValues.Add(ConfigItems.MODULE.RM_R6_TIMER, (decimal)0);

            // Create neutral shev actors
            for (int i = 1; i < SIMPLE_RELAIS_COUNT + 1; i++)
            {
                // With ids 1 to 6, each loop adds six actors. The constructor adds 36 in all: six
                // each for SHEV, WEATHER and NONE, and eighteen for VENT.
                mActors.Add(new SimpleRelaisActor(this, i, EventGroupController.Type.SHEV, RelaisActorFunction.NONE));
            }

            // Create neutral weather actors
            for (int i = 1; i < SIMPLE_RELAIS_COUNT + 1; i++)
            {
                mActors.Add(new SimpleRelaisActor(this, i, EventGroupController.Type.WEATHER, RelaisActorFunction.NONE));
            }

            // Create neutral actors
            for (int i = 1; i < SIMPLE_RELAIS_COUNT + 1; i++)
            {
                mActors.Add(new SimpleRelaisActor(this, i, EventGroupController.Type.NONE, RelaisActorFunction.NONE));
            }

            // Create simple open, close and stop relais
            for (int i = 1; i < SIMPLE_RELAIS_COUNT + 1; i++)
            {
                // The three VENT actors of one relay share the same output id and differ only in
                // function, which is why getActor needs the function as well as the id.
                mActors.Add(new SimpleRelaisActor(this, i, EventGroupController.Type.VENT, RelaisActorFunction.OPEN));
                mActors.Add(new SimpleRelaisActor(this, i, EventGroupController.Type.VENT, RelaisActorFunction.CLOSE));
                mActors.Add(new SimpleRelaisActor(this, i, EventGroupController.Type.VENT, RelaisActorFunction.STOP));
            }

            // Cycle counts, outputs and the reset state start as localized not-available text,
            // LEDs as off, and the control voltage as the fixed text "24V".
            mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, object>>() {
                { "_INPUTS", new Dictionary<ConfigItems.MODULE, object>(){ { ConfigItems.MODULE.RM_STATE_RESET, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_CONTROL_VOLTAGE, "24V" }, { ConfigItems.MODULE.RM_R1_CYCLES, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R2_CYCLES, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R3_CYCLES, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R4_CYCLES, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R5_CYCLES, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R6_CYCLES, JALBETIA.Resources.Languages.strings._NA } }},
                { "_OUTPUTS", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.RM_R1_OUTPUT, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R2_OUTPUT, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R3_OUTPUT, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R4_OUTPUT, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R5_OUTPUT, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.RM_R6_OUTPUT, JALBETIA.Resources.Languages.strings._NA } }},
                { "_LEDS", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.RM_OPERATION, JALBETIA.Resources.Languages.strings._OFF }, { ConfigItems.MODULE.RM_ERROR, JALBETIA.Resources.Languages.strings._OFF }, { ConfigItems.MODULE.RM_ALARM, JALBETIA.Resources.Languages.strings._OFF } } }
            };
        }


        /// <summary>
        /// Returns the first actor whose event group equals type and whose output id and function
        /// both match, or null if none does. The cast to SimpleRelaisActor happens only after the
        /// group check, so every actor in that group must be a SimpleRelaisActor; the ones created
        /// here all are. Example: getActor(3, VENT, STOP) skips the non-VENT actors and the OPEN
        /// and CLOSE actors of relay 3, then returns the STOP actor made when i was 3.
        /// </summary>
        public IAuSensorActor getActor(int relaisId, EventGroupController.Type type, RelaisActorFunction relaisActorFunction)
        {
            foreach (IAuSensorActor a in this.actors)
            {
                if (a.getEventGroupType() == type)
                {
                    if (((SimpleRelaisActor)a).outputId == relaisId && ((SimpleRelaisActor)a).function == relaisActorFunction)
                    {
                        return a;
                    }
                }
            }

            // A null result means no actor matched, so callers must check for it before use.
            return null;
        }

        /// <summary>
        /// Wraps a relay's fault-evaluation setting. The RelaisOption is fixed at construction and
        /// exposed read-only through value.
        /// </summary>
        [Serializable()]
        public class FaultEvaluationOption
        {
            private RelaisOption mValue;

            public FaultEvaluationOption(RelaisOption option)
            {
                mValue = option;
            }

            public RelaisOption value
            {
                get { return mValue; }
            }

            /// <summary>
            /// Two wrappers are equal when their RelaisOption values match. For anything that is
            /// not a FaultEvaluationOption, including null, base.Equals falls back to reference
            /// equality and returns false.
            /// </summary>
            public override bool Equals(object obj)
            {
                var that = obj as FaultEvaluationOption;

                if (that != null) return mValue == that.value;

                return base.Equals(obj);
            }

            public override string ToString()
            {
                // Builds a resource key from the member name with a leading underscore, so
                // COLLECTIVE_FAULT_SMS_PMS becomes "_COLLECTIVE_FAULT_SMS_PMS", and returns the
                // localized text for it. Renaming a member therefore needs a matching resource
                // key.
                return Languages.getString("_" + mValue.ToString());
            }
        }

        /// <summary>
        /// Members take implicit values 0 to 7 in declaration order, and each combined member's
        /// value is the sum of its parts. For example, SMS_DMS is 3 (SMS 2 plus DMS 1) and DMS_PMS
        /// is 5 (DMS 1 plus PMS 4). Inserting or reordering members changes these values.
        /// </summary>
        public enum RelaisOption
        {
            NONE,

            COLLECTIVE_FAULT_DMS,
            COLLECTIVE_FAULT_SMS,
            COLLECTIVE_FAULT_SMS_DMS,
            COLLECTIVE_FAULT_PMS,
            COLLECTIVE_FAULT_DMS_PMS,
            COLLECTIVE_FAULT_SMS_PMS,
            COLLECTIVE_FAULT_SMS_DMS_PMS
        }
    }
}
