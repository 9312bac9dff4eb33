/*
 * Holds the global currentEnvironment setting, which starts as PRODUCTION and, as a mutable static
 * field, can be changed at runtime.
 */
using UnityEngine;


public static class GameConstants
{
    public static Environment currentEnvironment = Environment.PRODUCTION;
}
