using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public partial class MSkyController
    {
        #region Static Methods

        unsafe public static float GetDayTime()
        {
            if (*SkyController_staticclass != 0)
                return SkyController_GetDayTime(*SkyController_staticclass);

            return 0;
        }

        unsafe public static void SetDayTime(float daytimeminutes)
        {
            if (*SkyController_staticclass != 0)
                SkyController_SetDayTime(*SkyController_staticclass, daytimeminutes);
        }


        unsafe public static void SetSpeed(float minutesPerGameSecond)
        {
            if (*SkyController_staticclass != 0)
                SkyController_SetSpeed(*SkyController_staticclass, minutesPerGameSecond);
        }

        unsafe public static float GetLightningIntensity()
        {
            if (*SkyController_staticclass == 0)
                return 0.0f;

            return SkyController_GetLightningIntensity(*SkyController_staticclass);
        }

        #endregion
    }
}
