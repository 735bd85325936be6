namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Life of a request: queued, taken by the request worker, sent and waiting for the dongle,
    /// acknowledged by a command status (in progress), completed.
    /// </summary>
    public enum BelmeRixCommandRequestState
    {
        NOT_QUEUED = 0,
        QUEUED = 1,
        EXECUTING = 2,
        WaitingForResponse = 3,
        Responded = 4,
        COMPLETED = 5,

        NotStarted = NOT_QUEUED,
        Executing = EXECUTING,
        STARTED = EXECUTING,
        WAIT_FOR_RESPONSE = WaitingForResponse,
        SCHEDULED = WaitingForResponse,
        STATE_WAIT_FOR_EVENT = WaitingForResponse,
        INPROGRESS = Responded,
        STATE_COMMAND_STATUS = Responded,
        Completed = COMPLETED,
        COMPLETE = COMPLETED,
        STATE_COMPLETED = COMPLETED,
        Finished = COMPLETED,
        COMPLETING = QUEUED
    }
}
