using System.Runtime.CompilerServices;

// 003 (GalnoZaHostApi) builds on 005's internal API types: BelmeRixMgr, BelmeRixDevice,
// BelmeRixGattClient and BelmeRixApiUtils.
[assembly: InternalsVisibleTo("GalnoZaHostApi")]

// The tests drive SolviTra over the API's channel class, RensaTorDongleChannel.
[assembly: InternalsVisibleTo("RensaTor.Tests")]
