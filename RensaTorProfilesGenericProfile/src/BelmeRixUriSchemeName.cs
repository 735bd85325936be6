/*
 * Lists URI schemes as byte-sized enum members, each tagged with a DescriptionAttribute that holds
 * the scheme text including its trailing colon. Code turns a member into that prefix text by
 * reading the attribute, not the member name. Values are implicit after the first two: NO_SCHEME
 * is 0x01, AAA is 0x02, and each later member is one more than the member above it. The 186
 * members therefore run from 0x01 to 0xBA, and all fit in the byte base type.
 */
using System.ComponentModel;
namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// The identifiers of the defined URI schemes.
    /// </summary>
    public enum BelmeRixUriSchemeName : byte
    {
        /// <summary>
        /// NO_SCHEME is pinned at 0x01, so no member has the value 0. Both
        /// default(BelmeRixUriSchemeName) and a zero byte cast to this type name no member, and
        /// Enum.IsDefined returns false for them.
        /// </summary>
        [Description("")]
        NO_SCHEME = 0x01,

        /// <summary>
        /// AAA is set explicitly to 0x02. Every member after it takes its value from its position,
        /// so inserting, removing or reordering any line below shifts the byte value of all members
        /// that follow it.
        /// </summary>
        [Description("aaa:")]
        AAA = 0x02,

        /// <summary>
        /// Worked example: AAAS has no initialiser, so it is AAA plus one, which is 0x03. ABOUT
        /// below it is 0x04, and so on down the list.
        /// </summary>
        [Description("aaas:")]
        AAAS,

        [Description("about:")]
        ABOUT,

        [Description("acap:")]
        ACAP,

        [Description("acct:")]
        ACCT,

        [Description("cap:")]
        CAP,

        [Description("cid:")]
        CID,

        [Description("coap:")]
        COAP,

        [Description("coaps:")]
        COAPS,

        [Description("crid:")]
        CRID,

        [Description("data:")]
        DATA,

        [Description("dav:")]
        DAV,

        [Description("dict:")]
        DICT,

        [Description("dns:")]
        DNS,

        [Description("file:")]
        FILE,

        [Description("ftp:")]
        FTP,

        [Description("geo:")]
        GEO,

        [Description("go:")]
        GO,

        [Description("gopher:")]
        GOPHER,

        [Description("h323:")]
        H323,

        /// <summary>
        /// HTTP is the 22nd member, so counting up from NO_SCHEME at 0x01 gives 0x16. HTTPS on the
        /// next entry is 0x17.
        /// </summary>
        [Description("http:")]
        HTTP,

        [Description("https:")]
        HTTPS,

        [Description("iax:")]
        IAX,

        [Description("icap:")]
        ICAP,

        [Description("im:")]
        IM,

        [Description("imap:")]
        IMAP,

        [Description("info:")]
        INFO,

        [Description("ipp:")]
        IPP,

        [Description("ipps:")]
        IPPS,

        [Description("iris:")]
        IRIS,

        /// <summary>
        /// A member name cannot contain '.' or '-', so IRIS_BEEP uses an underscore while its
        /// Description keeps the dotted text. ToString and Enum.Parse work only with the name; the
        /// attribute is the only place that holds the exact scheme text.
        /// </summary>
        [Description("iris.beep:")]
        IRIS_BEEP,

        [Description("iris.xpc:")]
        IRIS_XPC,

        [Description("iris.xpcs:")]
        IRIS_XPCS,

        [Description("iris.lwz:")]
        IRIS_LWZ,

        [Description("jabber:")]
        JABBER,

        [Description("ldap:")]
        LDAP,

        [Description("mailto:")]
        MAILTO,

        [Description("mid:")]
        MID,

        [Description("msrp:")]
        MSRP,

        [Description("msrps:")]
        MSRPS,

        [Description("mtqp:")]
        MTQP,

        [Description("mupdate:")]
        MUPDATE,

        [Description("news:")]
        NEWS,

        [Description("nfs:")]
        NFS,

        [Description("ni:")]
        NI,

        [Description("nih:")]
        NIH,

        [Description("nntp:")]
        NNTP,

        [Description("opaquelocktoken:")]
        OPAQUELOCKTOKEN,

        [Description("pop:")]
        POP,

        [Description("pres:")]
        PRES,

        [Description("reload:")]
        RELOAD,

        [Description("rtsp:")]
        RTSP,

        [Description("rtsps:")]
        RTSPS,

        [Description("rtspu:")]
        RTSPU,

        [Description("service:")]
        SERVICE,

        [Description("session:")]
        SESSION,

        [Description("shttp:")]
        SHTTP,

        [Description("sieve:")]
        SIEVE,

        [Description("sip:")]
        SIP,

        [Description("sips:")]
        SIPS,

        [Description("sms:")]
        SMS,

        [Description("snmp:")]
        SNMP,

        [Description("soap.beep:")]
        SOAP_BEEP,

        [Description("soap.beeps:")]
        SOAP_BEEPS,

        [Description("stun:")]
        STUN,

        [Description("stuns:")]
        STUNS,

        [Description("tag:")]
        TAG,

        [Description("tel:")]
        TEL,

        [Description("telnet:")]
        TELNET,

        [Description("tftp:")]
        TFTP,

        [Description("thismessage:")]
        THISMESSAGE,

        [Description("tn3270:")]
        TN3270,

        [Description("tip:")]
        TIP,

        [Description("turn:")]
        TURN,

        [Description("turns:")]
        TURNS,

        [Description("tv:")]
        TV,

        [Description("urn:")]
        URN,

        [Description("vemmi:")]
        VEMMI,

        [Description("ws:")]
        WS,

        [Description("wss:")]
        WSS,

        [Description("xcon:")]
        XCON,

        /// <summary>
        /// The hyphen in this scheme's text becomes an underscore in the member name, so the name
        /// and the Description differ here as well.
        /// </summary>
        [Description("xcon-userid:")]
        XCON_USERID,

        [Description("xmlrpc.beep:")]
        XMLRPC_BEEP,

        [Description("xmlrpc.beeps:")]
        XMLRPC_BEEPS,

        [Description("xmpp:")]
        XMPP,

        /// <summary>
        /// The dot in this scheme's text appears only in the Description; the member name replaces
        /// it with an underscore.
        /// </summary>
        [Description("z39.50r:")]
        Z39_50R,

        [Description("z39.50s:")]
        Z39_50S,

        /// <summary>
        /// The members are not in one alphabetical run: ACR, at 0x59, directly follows Z39_50S at
        /// 0x58. Code that looks up members must not assume they are sorted by name or by text.
        /// </summary>
        [Description("acr:")]
        ACR,

        [Description("adiumxtra:")]
        ADIUMXTRA,

        [Description("afp:")]
        AFP,

        [Description("afs:")]
        AFS,

        [Description("aim:")]
        AIM,

        [Description("apt:")]
        APT,

        [Description("attachment:")]
        ATTACHMENT,

        [Description("aw:")]
        AW,

        [Description("barion:")]
        BARION,

        [Description("beshare:")]
        BESHARE,

        [Description("bitcoin:")]
        BITCOIN,

        [Description("bolo:")]
        BOLO,

        [Description("callto:")]
        CALLTO,

        [Description("chrome:")]
        CHROME,

        [Description("chrome-extension:")]
        CHROME_EXTENSION,

        [Description("com-eventbrite-attendee:")]
        COM_EVENTBRITE_ATTENDEE,

        [Description("content:")]
        CONTENT,

        [Description("cvs:")]
        CVS,

        [Description("dlna-playsingle:")]
        DLNA_PLAYSINGLE,

        [Description("dlna-playcontainer:")]
        DLNA_PLAYCONTAINER,

        [Description("dtn:")]
        DTN,

        [Description("dvb:")]
        DVB,

        [Description("ed2k:")]
        ED2K,

        [Description("facetime:")]
        FACETIME,

        [Description("feed:")]
        FEED,

        [Description("feedready:")]
        FEEDREADY,

        [Description("finger:")]
        FINGER,

        [Description("fish:")]
        FISH,

        [Description("gg:")]
        GG,

        [Description("git:")]
        GIT,

        [Description("gizmoproject:")]
        GIZMOPROJECT,

        [Description("gtalk:")]
        GTALK,

        [Description("ham:")]
        HAM,

        [Description("hcp:")]
        HCP,

        [Description("icon:")]
        ICON,

        [Description("ipn:")]
        IPN,

        [Description("irc:")]
        IRC,

        [Description("irc6:")]
        IRC6,

        [Description("ircs:")]
        IRCS,

        /// <summary>
        /// ITMS is the first member above 0x7F, with the value 0x80. From here on, reinterpreting a
        /// value as a signed sbyte would give a negative number.
        /// </summary>
        [Description("itms:")]
        ITMS,

        [Description("jar:")]
        JAR,

        [Description("jms:")]
        JMS,

        [Description("keyparc:")]
        KEYPARC,

        [Description("lastfm:")]
        LASTFM,

        [Description("ldaps:")]
        LDAPS,

        [Description("magnet:")]
        MAGNET,

        [Description("maps:")]
        MAPS,

        [Description("market:")]
        MARKET,

        [Description("message:")]
        MESSAGE,

        [Description("mms:")]
        MMS,

        [Description("ms-help:")]
        MS_HELP,

        [Description("ms-settings-power:")]
        MS_SETTINGS_POWER,

        [Description("msnim:")]
        MSNIM,

        [Description("mumble:")]
        MUMBLE,

        [Description("mvn:")]
        MVN,

        [Description("notes:")]
        NOTES,

        [Description("oid:")]
        OID,

        [Description("palm:")]
        PALM,

        [Description("paparazzi:")]
        PAPARAZZI,

        [Description("pkcs11:")]
        PKCS11,

        [Description("platform:")]
        PLATFORM,

        [Description("proxy:")]
        PROXY,

        [Description("psyc:")]
        PSYC,

        [Description("query:")]
        QUERY,

        [Description("res:")]
        RES,

        [Description("resource:")]
        RESOURCE,

        [Description("rmi:")]
        RMI,

        [Description("rsync:")]
        RSYNC,

        [Description("rtmfp:")]
        RTMFP,

        [Description("rtmp:")]
        RTMP,

        [Description("secondlife:")]
        SECONDLIFE,

        [Description("sftp:")]
        SFTP,

        [Description("sgn:")]
        SGN,

        [Description("skype:")]
        SKYPE,

        [Description("smb:")]
        SMB,

        [Description("smtp:")]
        SMTP,

        [Description("soldat:")]
        SOLDAT,

        [Description("spotify:")]
        SPOTIFY,

        [Description("ssh:")]
        SSH,

        [Description("steam:")]
        STEAM,

        [Description("submit:")]
        SUBMIT,

        [Description("svn:")]
        SVN,

        [Description("teamspeak:")]
        TEAMSPEAK,

        [Description("teliaeid:")]
        TELIAEID,

        [Description("things:")]
        THINGS,

        [Description("udp:")]
        UDP,

        [Description("unreal:")]
        UNREAL,

        [Description("ut2004:")]
        UT2004,

        [Description("ventrilo:")]
        VENTRILO,

        [Description("view-source:")]
        VIEW_SOURCE,

        [Description("webcal:")]
        WEBCAL,

        [Description("wtai:")]
        WTAI,

        [Description("wyciwyg:")]
        WYCIWYG,

        [Description("xfire:")]
        XFIRE,

        [Description("xri:")]
        XRI,

        [Description("ymsgr:")]
        YMSGR,

        /// <summary>
        /// EXAMPLE, at 0xB9, follows YMSGR at 0xB8 and lies outside the alphabetical order of the
        /// entries before it.
        /// </summary>
        [Description("example:")]
        EXAMPLE,

        /// <summary>
        /// MS_SETTINGS_CLOUDSTORAGE is the last and largest value, 0xBA (186). Appending new
        /// members after it leaves all existing values unchanged, and the byte base type has room
        /// for 69 more before reaching 0xFF.
        /// </summary>
        [Description("ms-settings-cloudstorage:")]
        MS_SETTINGS_CLOUDSTORAGE
    }
}
