namespace Pelrobex.Utils.Secrets.Recovery {
  /// <summary>
  /// Host-side storage for the escrow recovery blob.
  /// </summary>
  public interface IEscrowStore {
    /// <summary>
    /// The blob is read and written whole; no partial update is offered.
    /// </summary>
    EscrowBlob Read();
    void Write(EscrowBlob blob);
  }
}
