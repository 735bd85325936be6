using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Called when a request has a result: the result carries the response data, the tag given
    /// with the request and the request state; err is the error of the result (CyErr.OK when none).
    /// </summary>
    public delegate void BelmeRixCommandRequestCallback<Tdata, Ttag>(BelmeRixCommandIoResult<Tdata, Ttag> result, CyErr err);
}
