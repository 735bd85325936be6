using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Override only the needed methods; all defaults do nothing, and they are invoked on a worker
    /// thread, so moving to the right thread is left to the application.
    /// </summary>
    public class CyGattClientCallback
    {
        /// <summary>
        /// Called once the GATT Mtu exchange is complete.
        /// </summary>
        /// <param name="result">Result of the GATT Mtu Exchange.</param>
        /// <param name="status">Status of the Mtu Exchange.</param>
        public virtual void OnGattMtuExchanged(CyGattExchangeMtuResult result, CyStatus status) { }

        /// <summary>
        /// Called once the Client initialization is complete. Example: Service Discovery
        /// 
        /// This is a convenience method to make discovery easy for applications.
        /// </summary>
        /// <param name="result">Result of the service discovery operation.</param>
        /// <param name="status">Status of the service discovery operation.</param>
        public virtual void OnServiceDiscovered(CyDiscoverAllServicesResult result, CyStatus status) { }

        /// <summary>
        /// Called once a notification or indication is received from the server.
        /// </summary>
        /// <param name="info">Characteristic Changed Info..</param>
        public virtual void OnCharacteristicChanged(CyCharacteristicChangedInfo info) { }

        /// <summary>
        /// Called once the value for the requested characteristic is read.
        /// </summary>
        /// <param name="result">Result of the GATT Read.</param>
        /// <param name="status">Status of the GATT Read.</param>
        public virtual void OnCharacteristicRead(CyGattReadResult result, CyStatus status) { }

        /// <summary>
        /// Called once the characteristic value is read using the characterisyic UUID.
        /// </summary>
        /// <param name="result">Result of the read operation.</param>
        /// <param name="status">Read operation status.</param>
        public virtual void OnCharacteristicReadByUUID(CyReadCharacteristicByUUIDResult result, CyStatus status) { }

        /// <summary>
        /// Called once the characteristic values are read.
        /// </summary>
        /// <param name="result">Result of the read multiple characteristic operation.</param>
        /// <param name="status">Read operation status.</param>
        public virtual void OnReadMultipleCharacteristics(CyReadMultipleCharacteristicResult result, CyStatus status) { }

        /// <summary>
        /// Called once the GATT Write has completed
        /// </summary>
        /// <param name="result">Result of the GATT Read.</param>
        /// <param name="status">Status of the GATT Read.</param>
        public virtual void OnCharacteristicWrite(CyGattWriteResult result, CyStatus status) { }

        /// <summary>
        /// Called once the reliable write operation has ended.
        /// </summary>
        /// <param name="status">Status of the reliable write operation.</param>
        public virtual void OnReliableWriteCompleted(CyStatus status) { }

        /// <summary>
        /// Called when the prepared write queue is full and no more data can be queued.
        /// </summary>
        /// <param name="response">Describes the type of response to be send.</param>
        public virtual void OnWriteBufferFull(CyWriteBufferFullResponse response) { }

        /// <summary>
        /// Called once the descriptor value is read.
        /// </summary>
        /// <param name="result">Result of the GATT Read.</param>
        /// <param name="status">Status of the GATT Read.</param>
        public virtual void OnDescriptorRead(CyGattReadResult result, CyStatus status) { }

        /// <summary>
        /// Called once the descriptor has been written to.
        /// </summary>
        /// <param name="result">Result of the GATT Read.</param>
        /// <param name="status">Status of the GATT Read.</param>
        public virtual void OnDescriptorWrite(CyGattWriteResult result, CyStatus status) { }

        /// <summary>
        /// Called when the GATT Client stops.
        /// </summary>
        /// <param name="status">GATT Client stop status.</param>
        public virtual void OnGattStop(CyStatus status) { }
    }
}
