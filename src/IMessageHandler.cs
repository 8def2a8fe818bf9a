/// <summary>
/// Handles one message received from the game server.
/// </summary>
public interface IMessageHandler
{
    void HandleMessage(NetMessage msgData);
}
