// Stand-in for websocket-sharp's PayloadData, which the package keeps internal: the close code
// and reason that src/WebSocketSharp/CloseEventArgs.cs reads.
namespace WebSocketSharp
{
  internal class PayloadData
  {
    public static readonly PayloadData Empty = new PayloadData (1005, null);

    public PayloadData (ushort code, string reason)
    {
      Code = code;
      Reason = reason;
    }

    public ushort Code { get; private set; }

    public string Reason { get; private set; }
  }
}
