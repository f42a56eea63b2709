/// <summary>
/// Race state shared by every scene; static, so it lives as long as the game runs.
/// </summary>
public static class Globals
{
    public static int RaceStarted;
    public static int LapDone;
    public static int Lap;
    public static int MarkersHit;
    public static int NextMarker = 1;
    public static int WrongWay;
    public static int WrongWayCounter;
    public static int LastWrongWay;
    public static int UpdateLastLap;
    public static int WrongWayCorrected;
    public static int NumOfMarkers;
    public static int GameOver;
    public static int TurnLeftArm;
    public static int TurnRightArm;
    public static int Score;
    public static int AdCounter;
    public static int SpawnNew;
}
