using System.Runtime.CompilerServices;

// 003 (GalnoZaHostApi) builds on 005's internal API types: BelmeRixMgr, BelmeRixDevice,
// BelmeRixGattClient and BelmeRixApiUtils.
[assembly: InternalsVisibleTo("GalnoZaHostApi")]
