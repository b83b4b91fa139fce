using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public partial class MSkyController
    {
        #region Static Methods

        unsafe public static float GetDayTime()
        {
            if (*(int*)SkyController_staticclass != 0)
                return SkyController_GetDayTime(*(int*)SkyController_staticclass);

            return 0;
        }

        unsafe public static void SetDayTime(float daytimeminutes)
        {
            if (*(int*)SkyController_staticclass != 0)
                SkyController_SetDayTime(*(int*)SkyController_staticclass, daytimeminutes);
        }


        unsafe public static void SetSpeed(float minutesPerGameSecond)
        {
            if (*(int*)SkyController_staticclass != 0)
                SkyController_SetSpeed(*(int*)SkyController_staticclass, minutesPerGameSecond);
        }

        unsafe public static float GetLightningIntensity()
        {
            if (*(int*)SkyController_staticclass == 0)
                return 0.0f;

            return SkyController_GetLightningIntensity(*(int*)SkyController_staticclass);
        }

        #endregion
    }
}
