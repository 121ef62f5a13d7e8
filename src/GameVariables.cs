/*
 * Two static integers, starting at zero, readable and writable from anywhere.
 */
using UnityEngine;

public static class GameVariables
{
    public static int secondTrain;
    public static int pasanger_number;
}
