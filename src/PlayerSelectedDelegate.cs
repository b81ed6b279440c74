/// <summary>
/// Void callback receiving a player object and a substate string; IPlayerInfoSource stores one.
/// </summary>
public delegate void PlayerSelectedDelegate( NFLPlayer syritraPlayer, string substate );
