/*
 * Opens the store listing for the station shown on the icon; Scene4Controller calls it through the
 * static instance when the icon is tapped.
 */
using UnityEngine;

public class StationIcon : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static StationIcon instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Station ids 0 to 11 each map to their own listing through separate if checks, and any other
    /// id opens nothing. The id is the same station index that Scene4Controller uses to pick the
    /// icon sprite.
    /// </summary>
    public void GoToLink(int station_id)
    {
        if (station_id == 0)
        {
            Application.OpenURL("market://details?id=com.example.stationapp00");
        }
        if (station_id == 1)
        {
            Application.OpenURL("market://details?id=com.example.stationapp01");
        }
        if (station_id == 2)
        {
            Application.OpenURL("market://details?id=com.example.stationapp02");
        }
        if (station_id == 3)
        {
            Application.OpenURL("market://details?id=com.example.stationapp03");
        }
        if (station_id == 4)
        {
            Application.OpenURL("market://details?id=com.example.stationapp04");
        }
        if (station_id == 5)
        {
            Application.OpenURL("market://details?id=com.example.stationapp05");
        }
        if (station_id == 6)
        {
            Application.OpenURL("market://details?id=com.example.stationapp06");
        }
        if (station_id == 7)
        {
            Application.OpenURL("market://details?id=com.example.stationapp07");
        }
        if (station_id == 8)
        {
            Application.OpenURL("market://details?id=com.example.stationapp08");
        }
        if (station_id == 9)
        {
            Application.OpenURL("market://details?id=com.example.stationapp09");
        }
        if (station_id == 10)
        {
            Application.OpenURL("market://details?id=com.example.stationapp10");
        }
        if (station_id == 11)
        {
            Application.OpenURL("market://details?id=com.example.stationapp11");
        }
    }
}
