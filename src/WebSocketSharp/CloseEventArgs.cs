using System;

namespace WebSocketSharp
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnClose"/> event.
  /// </summary>
  public class CloseEventArgs : EventArgs
  {
    #region Private Fields

    private bool         _clean;
    private PayloadData  _payloadData;

    #endregion

    #region Internal Constructors

    /// <summary>
    /// No code and no reason: the payload is PayloadData.Empty.
    /// </summary>
    internal CloseEventArgs ()
    {
      _payloadData = PayloadData.Empty;
    }

    /// <summary>
    /// A code without a reason passes null. Reason still reports it as an empty string.
    /// </summary>
    internal CloseEventArgs (ushort code)
      : this (code, null)
    {
    }

    /// <summary>
    /// The enum is cast to its numeric value, so both overloads build the same payload.
    /// </summary>
    internal CloseEventArgs (CloseStatusCode code)
      : this ((ushort) code, null)
    {
    }

    internal CloseEventArgs (PayloadData payloadData)
    {
      _payloadData = payloadData;
    }

    internal CloseEventArgs (ushort code, string reason)
    {
      _payloadData = new PayloadData (code, reason);
    }

    internal CloseEventArgs (CloseStatusCode code, string reason)
      : this ((ushort) code, reason)
    {
    }

    #endregion

    #region Internal Properties

    internal PayloadData PayloadData {
      get {
        return _payloadData;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the status code for the close.
    /// </summary>
    /// <value>
    /// A <see cref="ushort"/> that represents the status code for the close.
    /// </value>
    public ushort Code {
      get {
        return _payloadData.Code;
      }
    }

    /// <summary>
    /// Gets the reason for the close.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the reason for the close.
    /// </value>
    public string Reason {
      get {
        // Never null, even when the payload carries no reason.
        return _payloadData.Reason ?? String.Empty;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the connection has been closed cleanly.
    /// </summary>
    /// <value>
    ///   <para>
    ///   <c>true</c> if the connection has been closed cleanly;
    ///   otherwise, <c>false</c>.
    ///   </para>
    ///   <para>
    ///   The set is used internally.
    ///   </para>
    /// </value>
    public bool WasClean {
      // Stays false unless the owner sets it internally.
      get {
        return _clean;
      }

      internal set {
        _clean = value;
      }
    }

    #endregion
  }
}
