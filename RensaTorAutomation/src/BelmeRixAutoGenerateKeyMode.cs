/*
 * Defines four key-generation modes as int values 0 to 3, and each later name is an alias that
 * shares a value with an earlier one.
 */
namespace RensaTor.Automation
{
    public enum BelmeRixAutoGenerateKeyMode : int
    {
        DO_NOT_REGENERATE                   = 0,
        REGENERATE_ON_EVERY_LE_CONNECTION   = 1,
        MANUAL_ENTRY                        = 2,
        REGENERATE_NOW                      = 3,
        /// <summary>
        /// Each alias equals its base member, so one switch cannot have case labels for both names.
        /// </summary>
        GenerateKeyIfNotPresent = DO_NOT_REGENERATE,
        GenerateKeyForConnection = REGENERATE_ON_EVERY_LE_CONNECTION,
        GenerateKeyManually = MANUAL_ENTRY,
        GenerateNewKey = REGENERATE_NOW
    }
}
