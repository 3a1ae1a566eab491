namespace TalviRa.Api.Client.Contracts
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum KeyAccessType
    {
        [System.Runtime.Serialization.EnumMember(Value = "Unlimited")]
        Unlimited = 0,
        
        [System.Runtime.Serialization.EnumMember(Value = "Restricted")]
        Restricted = 1,
        
        [System.Runtime.Serialization.EnumMember(Value = "Recurring")]
        Recurring = 2,
        
        [System.Runtime.Serialization.EnumMember(Value = "NoAccess")]
        NoAccess = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum KeyValidity
    {
        [System.Runtime.Serialization.EnumMember(Value = "Created")]
        Created = 0,
        
        [System.Runtime.Serialization.EnumMember(Value = "Deleted")]
        Deleted = 1,
        
        [System.Runtime.Serialization.EnumMember(Value = "Valid")]
        Valid = 2,
        
        [System.Runtime.Serialization.EnumMember(Value = "Expired")]
        Expired = 3,
        
        [System.Runtime.Serialization.EnumMember(Value = "Shared")]
        Shared = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum LockMessageHint
    {
        [System.Runtime.Serialization.EnumMember(Value = "Default")]
        Default = 0,
        
        [System.Runtime.Serialization.EnumMember(Value = "UntrustKey")]
        UntrustKey = 1,
        
        [System.Runtime.Serialization.EnumMember(Value = "ChallengeRequest")]
        ChallengeRequest = 2,
        
        [System.Runtime.Serialization.EnumMember(Value = "CurrentTime")]
        CurrentTime = 3,
        
        [System.Runtime.Serialization.EnumMember(Value = "CurrentTimeRequest")]
        CurrentTimeRequest = 4,
        
        [System.Runtime.Serialization.EnumMember(Value = "RWConfigRequest")]
        RWConfigRequest = 5,
        
        [System.Runtime.Serialization.EnumMember(Value = "RWConfigResponse")]
        RWConfigResponse = 6,
        
        [System.Runtime.Serialization.EnumMember(Value = "LockUnlock")]
        LockUnlock = 7,
        
        [System.Runtime.Serialization.EnumMember(Value = "StartSetup")]
        StartSetup = 8,
        
        [System.Runtime.Serialization.EnumMember(Value = "ContinueSetup")]
        ContinueSetup = 9,
        
        [System.Runtime.Serialization.EnumMember(Value = "DeleteAppKeys")]
        DeleteAppKeys = 10,
        
        [System.Runtime.Serialization.EnumMember(Value = "TrustKey")]
        TrustKey = 11,
        
        [System.Runtime.Serialization.EnumMember(Value = "TrustMasterKey")]
        TrustMasterKey = 12,
        
        [System.Runtime.Serialization.EnumMember(Value = "TrustServerKey")]
        TrustServerKey = 13,
        
        [System.Runtime.Serialization.EnumMember(Value = "NewFwUpdate")]
        NewFwUpdate = 14,
        
        [System.Runtime.Serialization.EnumMember(Value = "CommandResponse")]
        CommandResponse = 15,
        
        [System.Runtime.Serialization.EnumMember(Value = "FwInfoRequest")]
        FwInfoRequest = 16,
        
        [System.Runtime.Serialization.EnumMember(Value = "FwInfoResponse")]
        FwInfoResponse = 17,
        
        [System.Runtime.Serialization.EnumMember(Value = "FwInfo")]
        FwInfo = 18,
        
        [System.Runtime.Serialization.EnumMember(Value = "FwResume")]
        FwResume = 19,
        
        [System.Runtime.Serialization.EnumMember(Value = "LockStatus")]
        LockStatus = 20,
        
        [System.Runtime.Serialization.EnumMember(Value = "LockStateX")]
        LockStateX = 21,
        
        [System.Runtime.Serialization.EnumMember(Value = "EventReport")]
        EventReport = 22,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum LockState
    {
        [System.Runtime.Serialization.EnumMember(Value = "Unsecured")]
        Unsecured = 0,
        
        [System.Runtime.Serialization.EnumMember(Value = "Secured")]
        Secured = 1,
        
        [System.Runtime.Serialization.EnumMember(Value = "Jammed")]
        Jammed = 2,
        
        [System.Runtime.Serialization.EnumMember(Value = "Unknown")]
        Unknown = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum LockStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = "Unknown")]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMember(Value = "Open")]
        Open = 1,
        
        [System.Runtime.Serialization.EnumMember(Value = "Closed")]
        Closed = 2,
        
        [System.Runtime.Serialization.EnumMember(Value = "Jammed")]
        Jammed = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum MessageStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = "Unknown")]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMember(Value = "Pending")]
        Pending = 1,
        
        [System.Runtime.Serialization.EnumMember(Value = "Received")]
        Received = 2,
        
        [System.Runtime.Serialization.EnumMember(Value = "Renewed")]
        Renewed = 3,
        
        [System.Runtime.Serialization.EnumMember(Value = "Expired")]
        Expired = 4,
        
        [System.Runtime.Serialization.EnumMember(Value = "Duplicated")]
        Duplicated = 5,
        
        [System.Runtime.Serialization.EnumMember(Value = "OK")]
        OK = 6,
        
        [System.Runtime.Serialization.EnumMember(Value = "Error")]
        Error = 7,
        
        [System.Runtime.Serialization.EnumMember(Value = "Sent")]
        Sent = 8,
        
        [System.Runtime.Serialization.EnumMember(Value = "Online")]
        Online = 9,
        
        [System.Runtime.Serialization.EnumMember(Value = "Invalid")]
        Invalid = 10,
        
        [System.Runtime.Serialization.EnumMember(Value = "Skipped")]
        Skipped = 11,
        
        [System.Runtime.Serialization.EnumMember(Value = "Ignored")]
        Ignored = 12,
        
        [System.Runtime.Serialization.EnumMember(Value = "Cancelled")]
        Cancelled = 13,
        
        [System.Runtime.Serialization.EnumMember(Value = "NotFound")]
        NotFound = 14,
        
        [System.Runtime.Serialization.EnumMember(Value = "InvalidSequence")]
        InvalidSequence = 15,
        
        [System.Runtime.Serialization.EnumMember(Value = "InvalidSignature")]
        InvalidSignature = 16,
        
        [System.Runtime.Serialization.EnumMember(Value = "InvalidChallenge")]
        InvalidChallenge = 17,
        
        [System.Runtime.Serialization.EnumMember(Value = "InvalidState")]
        InvalidState = 18,
        
        [System.Runtime.Serialization.EnumMember(Value = "NeedsV2")]
        NeedsV2 = 19,
        
        [System.Runtime.Serialization.EnumMember(Value = "InvalidParameter")]
        InvalidParameter = 20,
        
        [System.Runtime.Serialization.EnumMember(Value = "Reported")]
        Reported = 21,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum MessageType
    {
        NullMessageType = 0,
        
        CommandResponse = 1,
        
        EventReport = 2,
        
        StartSetupProcess = 3,
        
        ContinueSetupProcess = 4,
        
        ConfigurationStep = 5,
        
        TrustNewKey = 6,
        
        UntrustKey = 7,
        
        LockUnlockChallenge = 8,
        
        LockUnlockCommand = 9,
        
        CurrentTimeRequest = 10,
        
        CurrentTime = 11,
        
        NewFirmware = 12,
        
        NewFirmwareData = 13,
        
        NewFirmwareUpdate = 14,
        
        FirmwareInfoRequest = 15,
        
        FirmwareInfo = 16,
        
        LogInfoRequest = 17,
        
        LogInfo = 18,
        
        LogRequest = 19,
        
        LogEntry = 20,
        
        LogDelete = 21,
        
        ServerStatus = 22,
        
        ServerNeed = 23,
        
        LockSettings = 24,
        
        LockStatus = 25,
        
        SetupCode = 26,
        
        EnterSetup = 27,
        
        NewFirmwareResume = 28,
        
        ScanIdentifier = 29,
        
        TrustNewRecurringKey = 30,
        
        TrustNewTimeRestrictedKey = 31,
        
        DebugInfoRequest = 32,
        
        DebugInfoResponse = 33,
        
        FactoryReset = 35,
        
        ReadWriteConfiguration = 36,
        
        ReadWriteConfigurationResponse = 37,
        
        LockStateRequest = 38,
        
        LockStateResponse = 39,
        
        NonAuthenticatedCommandResponse = 128,
        
        SetupRequest = 129,
        
        SetupResponse = 130,
        
        BasicInfoRequest = 131,
        
        BasicInfoResponse = 132,
        
        NewFirmwareDataUnauthenticated = 133,
        
        RelayResponse = 255,
        
        NewWiFiFirmware = 256,
        
        NewWiFiFirmwareSegment = 257,
        
        NewWiFiFirmwareData = 258,
        
        NewWiFiFirmwareSegmentBless = 259,
        
        NewWiFiFirmwareBless = 260,
        
        NewWiFiFirmwareUpdate = 261,
        
        WiFiFirmwareRangedCRCRequest = 262,
        
        WiFiFirmwareRangedCRCResponse = 263,
        
        WiFiFirmwareInfoRequest = 264,
        
        WiFiFirmwareInfoResponse = 265,
        
        WiFiScan = 266,
        
        WiFiScanResponse = 267,
        
        WiFiStatusRequest = 270,
        
        WiFiStatusResponse = 271,

        UnoTelemetryData = 272,

        ChallengeRequest = 512,
        
        HomekitSetupRequest = 4096,
        
        RawMessage = 65535,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum MessageType2
    {
        Unknown = 0,
        
        CommandResponse = 1,

        ReadRequest = 2,

        TestRequest = 3,

        Log = 4,

        ReadLockState = 16,
        
        WriteLockState = 17,
        
        MoveLock = 18,
        
        CalibrateLockState = 19,
        
        MoveProfile = 20,
        
        LockLiveState = 31,
        
        TrustKey = 32,
        
        StartSetup = 33,
        
        SetupCode = 34,
        
        CurrentTime = 35,
        
        DeviceInfo = 48,
        
        LockDebugInfo = 49,
        
        LockMotorSettings = 50,
        
        EnterDfuMode = 128,
        
        Reboot = 129,
        
        FactoryReset = 130,

        Identify = 131,
        
        WifiPowerState = 256,
        
        WifiScan = 257,
        
        WifiAccessPoint = 258,
        
        WifiConnect = 259,
        
        WifiStatus = 260,
        
        WifiSettings = 268,
        
        WifiAtRelay = 269,
        
        WifiSetMode = 270,
        
        WifiOtaUpdate = 271,
        
        HomekitSetupInfo = 512,
        
        BluetoothInfo = 513,

        TraceData = 514,
    }
}
