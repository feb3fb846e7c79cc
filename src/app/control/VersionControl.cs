using com.quaretra.superstar.client.model.type;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using com.quaretra.superstar.client;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// 버전 관리를 처리 하는 컨트럴러
    /// </summary>
    public static class VersionControl
    {
        #region build 에셋과 연동되는 값들
        /// <summary>
        /// 빌드 정보를 불러오는 구현체
        /// </summary>
        public class BuildConfig
        {
            public int buildNumber;
            public int versionBuiltIn = 1;
            public Channel testChannel = Channel.UNITY3D;
            public SERVER_TYPE serverType;
            public bool useSelectableServer;
            public Language buildLanguage;
            public bool useTestChannel;

            public override string ToString()
            {
                return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented).ToString();
            }
        }
        #endregion build 에셋과 연동되는 값들

        #region 채널
        /// <summary>
        /// 플랫폼별 채널 코드
        /// </summary>
        private static readonly Dictionary<Channel, string> ChannelCodeMap = new Dictionary<Channel, string>{
            {Channel.UNITY3D, "u3d"},
            {Channel.IOS, "i"},
            {Channel.ANDROID, "a"},
            {Channel.TEST, "t"},
            {Channel.QA_MAIN, "q"},
        };

        /// <summary>
        /// 현재 채널
        /// </summary>
        public static Channel ChannelValue
        {
            get
            {
                return Channel.ANDROID;
            }
        }

        /// <summary>
        /// 현재 채널 코드
        /// </summary>
        public static string ChannelNickname
        {
            get
            {
                try
                {
                    return ChannelCodeMap[ChannelValue];
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                    Config.testChannel = Channel.UNITY3D;
                    // The retry looks up the same ChannelValue, which does not read testChannel,
                    // so setting testChannel does not change the key and a second miss throws out
                    // of the getter.
                    return ChannelCodeMap[ChannelValue];
                }
            }
        }

        /// <summary>
        /// QA 설정으로 서버 정보를 보여 주는가?
        /// </summary>
        public static bool IsDisplayServerDatas = false;

        /// <summary>
        /// QA 설정으로 보여 줄 서버 타입
        /// </summary>
        public static SERVER_TYPE DisplayServerType = SERVER_TYPE.Dev;

        /// <summary>
        /// 버전 번호에 포함 시킬 서버 코드
        /// </summary>
        /// <remarks>
        /// Dev=dev, Qa=qa, Telecom=telecom, REAL=real, StressTest= stress-test
        /// </remarks>
        public static readonly Dictionary<SERVER_TYPE, string> ServerCodeMap = new Dictionary<SERVER_TYPE, string> {
            {SERVER_TYPE.Dev, "dev"},
            {SERVER_TYPE.Qa, "qa"},
            {SERVER_TYPE.Telecom, "telecom"},
            {SERVER_TYPE.Real, "real"},
            {SERVER_TYPE.StressTest, "stress-test"},
            {SERVER_TYPE.Formal, "formal"},
            {SERVER_TYPE.Submission, "submission"},
            {SERVER_TYPE.Stage, "stage"},
        };

        /// <summary>
        /// QA 설정으로 보여 줄 서버 코드
        /// </summary>
        public static string DisplayServerCode
        {
            get
            {
                // The display override is independent of redirection: when off, this shows the
                // configured server, not a redirected one.
                if (IsDisplayServerDatas)
                {
                    return ServerCodeMap[DisplayServerType];
                }
                else
                {
                    // Uses Config.serverType directly, so a redirected server is not shown in the
                    // title text unless the display override is set.
                    return ServerCodeMap[Config.serverType];
                }
            }
        }

        /// <summary>
        /// QA 설정을 모두 제거한다.
        /// </summary>
        public static void ClearDisplayRedirectServerDatas()
        {
            IsDisplayServerDatas = false;
            DisplayServerType = SERVER_TYPE.Dev;
        }

        /// <summary>
        /// 서버 리다이렉션을 했는가? (QA 서버에 들어온 외부 팀)
        /// </summary>
        public static bool IsRedirectedServerDatas = false;

        /// <summary>
        /// 리다이렉션된 서버 타입
        /// </summary>
        public static SERVER_TYPE RedirectedServerType = SERVER_TYPE.Dev;

        /// <summary>
        /// 현재 서버 환경 설정
        /// </summary>
        public static SERVER_TYPE ServerType
        {
            get 
            { 
                // A redirection overrides the configured server for every reader of ServerType,
                // ServerCode and ServerNumber.
                if (IsRedirectedServerDatas)
                {
                    return RedirectedServerType;
                }
                return Config.serverType;
            }

            set
            {
                // While redirected, the value also goes to RedirectedServerType so the getter
                // reflects it; the config is updated either way so it holds after
                // ClearRedirectServerDatas.
                if (IsRedirectedServerDatas)
                {
                    RedirectedServerType = value;
                }

                if (value != Config.serverType)
                {
                    Config.serverType = value;
                }
            }
        }


        /// <summary>
        /// 서버 환경 설정 코드 값
        /// </summary>
        public static string ServerCode
        {
            get
            {
                return ServerCodeMap[ServerType];
            }
        }

        /// <summary>
        /// 서버 환경 번호
        /// </summary>
        public static int ServerNumber
        {
            get
            {
                // Numbering starts at 1, so Dev is 1 and Submission is 7; reordering SERVER_TYPE
                // changes these numbers.
                return (int)ServerType + 1;
            }
        }

        /// <summary>
        /// 현재 설정된 서버가 상용 서버인가?
        /// </summary>
        public static bool IsRealServerEnvironment
        {
            get
            {
                return SERVER_TYPE.Real == ServerType;
            }
        }

        /// <summary>
        /// 런타임 서버 선택 기능 사용 여부.<br />
        /// true 일때만 런타임 서버 선택 기능을 사용 한다.
        /// </summary>
        public static bool IsSelectableServer
        {
            get
            {
                return Config.useSelectableServer;
            }

            set
            {
                Config.useSelectableServer = value;
            }
        }

        /// <summary>
        /// 리다이렉트 서버 정보를 모두 제거한다.
        /// </summary>
        public static void ClearRedirectServerDatas()
        {
            IsRedirectedServerDatas = false;
            RedirectedServerType = SERVER_TYPE.Dev;
        }


        /// <summary>
        /// 개발 빌드 또는 QA 빌드를 위해 빌드 설정 언어를 제어하는 기능.<br/>
        /// 셋팅 오류에 따른 대비책으로 상용 클라이언트에 포함시킨 기능이다.
        /// </summary>
        public static Language BuildLanguage
        {
            get
            {
                return Config.buildLanguage;
            }

            set
            {
                if (value != Config.buildLanguage)
                {
                    Config.buildLanguage = value;
                }
            }
        }

        #endregion 채널

        #region 버전 번호
        /// <summary>
        /// 버전 정보 문자열
        /// </summary>
        /// <remarks>
        /// Bundle version 과 구분되어야 한다.
        /// </remarks>
        public static string VersionString
        {
            get
            {
                // Cached after the first read, so a later change to the bundle version is not seen
                // for the rest of the session.
                if (VersionString_ == null)
                {
                    VersionString_ = SystemBridgeCS.BundleVersion;
                }
                return VersionString_;
            }
        }
        private static string VersionString_ = null;

        /// <summary>
        /// 빌드 번호
        /// </summary>
        public static int BuildNumber
        {
            get
            {
                return Config.buildNumber;
            }
            set
            {
                if (value != Config.buildNumber)
                {
                    Config.buildNumber = value;
                }
            }
        }

        /// <summary>
        /// 버전 코드 - 플랫폼 API 버전 정보
        /// </summary>
        public static int VersionPlatform
        {
            get
            {
                return SystemBridgeCS.BundleVersionCode;
            }
        }

        /// <summary>
        /// 버전 코드 - 내장 데이터 버전 정보
        /// </summary>
        public static int VersionBuiltIn
        {
            get
            {
                return Config.versionBuiltIn;
            }

            set
            {
                if (value != Config.versionBuiltIn)
                {
                    Config.versionBuiltIn = value;
                }
            }
        }

        /// <summary>
        /// 버전 코드 - 사용한 SSB API 버전 정보
        /// </summary>
        public static int VersionClientApi
        {
            get
            {
                return Client.apiVersion;
            }
        }

        /// <summary>
        /// 버전 코드 - 사용한 SSB ASSET 버전 정보
        /// </summary>
        public static int VersionClientAsset
        {
            get
            {
                return Client.assetVersion;
            }
        }

        /// <summary>
        /// 버전 검사 (예, 1.9.2로 검사하면 1.9.2보다 낮은 버전이면 true 리턴)
        /// </summary>
        public static bool IsLessVersion(string cutlineVersion)
        {
            // Each part must parse as an int or int.Parse throws; missing parts count as 0, so
            // "1.9" compares like "1.9.0".
            string[] cutlineDivided = cutlineVersion.Split('.');
            int cutlineMajor = 0 < cutlineDivided.Length ? int.Parse(cutlineDivided[0]) : 0;
            int cutlineMinor = 1 < cutlineDivided.Length ? int.Parse(cutlineDivided[1]) : 0;
            int cutlineBuild = 2 < cutlineDivided.Length ? int.Parse(cutlineDivided[2]) : 0;

            // The client's own version goes through the same parsing, so a non-numeric bundle
            // version part makes every call throw.
            string[] checkingDivided = VersionString.Split('.');
            int checkMajor = 0 < checkingDivided.Length ? int.Parse(checkingDivided[0]) : 0;
            int checkMinor = 1 < checkingDivided.Length ? int.Parse(checkingDivided[1]) : 0;
            int checkBuild = 2 < checkingDivided.Length ? int.Parse(checkingDivided[2]) : 0;

            // Compares major, then minor, then build; a greater part in the client version ends
            // the check as false. With client 1.10.0 and cutline 1.9.2, minor 9 < 10 gives false,
            // while a cutline of 1.10.1 gives true.
            if(cutlineMajor > checkMajor)
            {
                return true;
            }

            if(cutlineMajor == checkMajor)
            {
                if(cutlineMinor > checkMinor)
                {
                    return true;
                }

                if(cutlineMinor == checkMinor)
                {
                    if(cutlineBuild > checkBuild)
                    {
                        return true;
                    }
                }
            }

            // Equal versions are not "less", so a cutline equal to the client version returns
            // false.
            return false;
        }

        /// <summary>
        /// 타이틀 화면 하단 내용 리턴
        /// </summary>
        public static string VersionStringDevelopment
        {
            get
            {
                if (null == sbVersionDev)
                {
                    sbVersionDev = new StringBuilder(32);
                }

                // The builder is reused across calls to avoid a new allocation each time;
                // resetting Length clears the previous text.
                sbVersionDev.Length = 0;
                // Produces, for example, "1.2.3.45.100.1.7.9.select-dev-" followed by the language
                // name when VersionString is "1.2.3", build 45, platform 100, built-in 1, API 7,
                // asset 9 and selectable servers are on.
                return sbVersionDev.Append(VersionString)
                    .Append('.').Append(BuildNumber)
                    .Append('.').Append(VersionPlatform)
                    .Append('.').Append(VersionBuiltIn)
                    .Append('.').Append(VersionClientApi)
                    .Append('.').Append(VersionClientAsset)
                    .Append('.').Append(Config.useSelectableServer ? "select-" : string.Empty)
                    .Append(DisplayServerCode)
                    .Append('-').Append(BuildLanguage)
                    .ToString();
            }
        }
        private static StringBuilder sbVersionDev; // 타이틀 화면 하단 내용 출력

        private static BuildConfig Config_ = null;
        /// <summary>
        /// Loaded lazily on first access and cached for the rest of the session; setters below
        /// change only this in-memory copy, not the asset.
        /// </summary>
        private static BuildConfig Config
        {
            get
            {
                if (null == Config_)
                {
                    Config_ = __InternalLoadConfig();
                }

                return Config_;
            }
        }

        /// <summary>
        /// Reads the "Data/build" text asset as JSON into a BuildConfig. If the asset is missing,
        /// field defaults are used: versionBuiltIn 1, testChannel UNITY3D, the first enum value for
        /// serverType and buildLanguage, and false for the flags.
        /// </summary>
        public static BuildConfig __InternalLoadConfig()
        {
            BuildConfig result = null;
            TextAsset assetConfig = Resources.Load<TextAsset>("Data/build");
            if (null != assetConfig)
            {
                // Json.NET leaves a field at its initialized value when the JSON omits it, so a
                // partial file still keeps versionBuiltIn at 1 unless it is given.
                result = JsonConvert.DeserializeObject<BuildConfig>(assetConfig.text);
            }
            else
            {
                result = new BuildConfig();
            }

            return result;
        }
        #endregion 버전 번호

        #region 버전 목록
        /// <summary>
        /// ServerCodeMap must have an entry for every value here, or ServerCode and
        /// DisplayServerCode throw KeyNotFoundException.
        /// </summary>
        public enum SERVER_TYPE
        {
            Dev,
            Qa,
            Telecom,
            Real,
            StressTest,
            Formal,
            Submission,
            Stage,
        }
        #endregion 버전 목록

        #region 클라이언트 차단 처리
        /// <summary>
        /// 현재 버전이 최신이 아님을 표시
        /// </summary>
        /// <remarks>
        /// 클라이언트가 유효하지 않는 버전이라면 클라이언트 사용을 제한한다.<br />
        /// 관련 값은 버전검사를 하는 곳에서 판단해서 값을 넣는다.
        /// </remarks>
        public static bool IsLessClientVersion = false;
        #endregion 클라이언트 차단 처리

		#region Method

		public static void Open()
        {
            // Drops any redirection left from before, so ServerType falls back to the configured
            // server.
            ClearRedirectServerDatas();

            // Touching Config forces the build file to load now rather than on first use.
            BuildConfig temp = Config;
        }
		#endregion Method
	}
}
