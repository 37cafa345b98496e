/// <summary>
/// The multiplayer flow's states, from no connection through the lobby, the room, the race and the
/// next round.
/// </summary>
public enum GameState
{
    Disconected,
    Inlobby,
    Inroom,
    RoomCountdown,
    Countdown,
    Racing,
    RaceCountdown,
    RaceComplete,
    RoundCountdown
}
