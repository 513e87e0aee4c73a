/*
 * Holds MAPI logon option bits as integers, which are combined with bitwise OR and passed as a
 * logon flags value.
 */
using System;

namespace Sollanor.Messaging
{
        public class Flags
        {
			public static int LogonUI = 1; //MAPI_LOGON_UI;
			public static int NewSession = 2; //MAPI_NEW_SESSION;
			public static int AllowOthers = 8; //MAPI_ALLOW_OTHERS;
			public static int ExplicitProfile = 16; //MAPI_EXPLICIT_PROFILE;
			public static int Extended = 32; //MAPI_EXTENDED;
			public static int ForceDownload = 4096; //MAPI_FORCE_DOWNLOAD;
			public static int ServiceUIAlways = 8192; //MAPI_SERVICE_UI_ALWAYS;
			public static int NoMail = 32768; //MAPI_NO_MAIL;
			public static int PasswordUI = 131072; //MAPI_PASSWORD_UI;
			public static int TimeoutShort = 1048576; //MAPI_TIMEOUT_SHORT;
			public static int UseDefault = 64; //MAPI_USE_DEFAULT;
            /// <summary>
            /// Equals ForceDownload, AllowOthers and LogonUI combined: 4096 + 8 + 1.
            /// </summary>
            public static int SimpleDefault = 4105;
		    /// <summary>
		    /// Equals ForceDownload, ExplicitProfile and NewSession combined: 4096 + 16 + 2.
		    /// </summary>
		    public static int SimpleExplicit = 4114;
		};
}
