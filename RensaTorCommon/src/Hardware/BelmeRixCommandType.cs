namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Kind of a request; it is also the priority of the request queue, where a lower value is
    /// taken first. Urgent, High, Normal and Data requests wait for a response and hold the queue
    /// while they do; Notification requests only listen, NoResponse requests expect nothing back,
    /// and Cancel clears the queue.
    /// </summary>
    public enum BelmeRixCommandType
    {
        Cancel = 0,
        Urgent = 1,
        High = 2,
        Normal = 3,
        Data = 4,
        Notification = 5,
        NoResponse = 6,

        NORMAL_OPERATION = Normal,
        EXEC_TIMEOUT_REQUEST = Normal,
        EXEC_TASK_REQUEST = Normal,
        ASYNC_REQUEST = Normal,
        SYNC_REQUEST = Normal,
        SecurityManager = Normal,
        Controller = Normal,
        REQUEST_TYPE_PARING = Normal,
        REQUEST_TYPE_GATT = Normal,
        BONDED_DEVICES_LIST_REQ = Normal,
        Send = Normal,
        GapManager = High,
        CMD_EVENT = High,
        IMMEDIATE = Notification,
        CMD_RESPONSE = Notification,
        IGNORE = Notification,
        Register = Notification,
        CMD_NOTIFICATION = Notification,
        REQUEST_TYPE_REGISTER_FOR_NOTIFICATION = Notification,
        RegisterForNotificationsFromGapManager = Notification,
        NO_RESPONSE = NoResponse
    }
}
