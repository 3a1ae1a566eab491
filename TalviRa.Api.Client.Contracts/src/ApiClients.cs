namespace TalviRa.Api.Client.Contracts
{
	using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface IAccessApiClient
    {
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.AccessMatrixDto> GetAsync();

        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.AccessMatrixDto> GetAsync(System.Threading.CancellationToken cancellationToken);

        /// <param name="accesses">Example: [ { "userId": 13, "mountingPointId": 95332166, "accessId": 0 } ]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task UpdateAccessAsync(System.Collections.Generic.IEnumerable<global::TalviRa.Api.Client.Contracts.AccessIdDto> accesses);

        /// <param name="accesses">Example: [ { "userId": 13, "mountingPointId": 95332166, "accessId": 0 } ]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task UpdateAccessAsync(System.Collections.Generic.IEnumerable<global::TalviRa.Api.Client.Contracts.AccessIdDto> accesses, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface IAccountApiClient : IApiBase
    {
        /// <param name="email">Email address to validate</param>
        /// <param name="code">The one time code</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task AddEmailAsync(string email, string code);
        
        /// <param name="email">Email address to validate</param>
        /// <param name="code">The one time code</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task AddEmailAsync(string email, string code, System.Threading.CancellationToken cancellationToken);

        /// <summary>Request an one time code to be sent a specific email address.</summary>
        /// <param name="email">The email address to which we need to send a one time code to.</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task RequestOneTimeCodeEmailAsync(string email);

        /// <summary>Request an one time code to be sent a specific email address.</summary>
        /// <param name="email">The email address to which we need to send a one time code to.</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task RequestOneTimeCodeEmailAsync(string email, System.Threading.CancellationToken cancellationToken);

        /// <summary>Add and validate phone number.</summary>
        /// <param name="phoneNumber">Phone number to validate</param>
        /// <param name="code">The one time code</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task AddPhoneNumberAsync(string phoneNumber, string code);

        /// <summary>Add and validate phone number.</summary>
        /// <param name="phoneNumber">Phone number to validate</param>
        /// <param name="code">The one time code</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task AddPhoneNumberAsync(string phoneNumber, string code, System.Threading.CancellationToken cancellationToken);

        /// <summary>Request an one time code to be sent to a specific phone number.</summary>
        /// <param name="phoneNumber">The number to which we need to send a one time code to (international phone number format with country code).</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task RequestOneTimeCodeSmsAsync(string phoneNumber);

        /// <summary>Request an one time code to be sent to a specific phone number.</summary>
        /// <param name="phoneNumber">The number to which we need to send a one time code to (international phone number format with country code).</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task RequestOneTimeCodeSmsAsync(string phoneNumber, System.Threading.CancellationToken cancellationToken);

        /// <summary>Merges two accounts with the email as the primary key. This api will login to new account</summary>
        /// <param name="email">Email address to validate</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task MergeAccountsByEmailAsync(string email);

        /// <summary>Merges two accounts with the email as the primary key. This api will login to new account</summary>
        /// <param name="email">Email address to validate</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task MergeAccountsByEmailAsync(string email, System.Threading.CancellationToken cancellationToken);

        /// <summary>Merges two accounts with the phone number as the primary key. This api will login to new account</summary>
        /// <param name="phoneNumber">Phone number to validate</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task MergeAccountsByPhoneNumberAsync(string phoneNumber);

        /// <summary>Merges two accounts with the phone number as the primary key. This api will login to new account</summary>
        /// <param name="phoneNumber">Phone number to validate</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task MergeAccountsByPhoneNumberAsync(string phoneNumber, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface IHistoryApiClient 
    {
        /// <param name="mountingPointIds">Example: [11]</param>
        /// <param name="userIds">Example: [13]</param>
        /// <param name="from">Example: 2016-01-01T13:14:32.266Z for LOCK</param>
        /// <param name="to">Example: 2022-01-01T13:14:32.266Z</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.HistoryResponseDto> GetHistoryAsync(System.Collections.Generic.IEnumerable<int> mountingPointIds, System.Collections.Generic.IEnumerable<int> userIds, System.DateTime? from, System.DateTime? to);

        /// <param name="mountingPointIds">Example: [11]</param>
        /// <param name="userIds">Example: [13]</param>
        /// <param name="from">Example: 2016-01-01T13:14:32.266Z for LOCK</param>
        /// <param name="to">Example: 2022-01-01T13:14:32.266Z</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.HistoryResponseDto> GetHistoryAsync(System.Collections.Generic.IEnumerable<int> mountingPointIds, System.Collections.Generic.IEnumerable<int> userIds, System.DateTime? from, System.DateTime? to, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface IInviteApiClient : IApiBase
    {
        /// <param name="manufacturerId">The unique manufacturer device id number.</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task InviteAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.InviteDto invite);

        /// <param name="manufacturerId">The unique manufacturer device id number.</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task InviteAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.InviteDto invite, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">Example: A6C55C07BFED9E08</param>
        /// <param name="users">Example: [13, 5]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task RemoveInviteAsync(string manufacturerId, System.Collections.Generic.IEnumerable<int> users);

        /// <param name="manufacturerId">Example: A6C55C07BFED9E08</param>
        /// <param name="users">Example: [13, 5]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task RemoveInviteAsync(string manufacturerId, System.Collections.Generic.IEnumerable<int> users, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface ILockApiClient : IApiBase
    {
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockDto>> GetAsync();

        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockDto>> GetAsync(System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockInfoDto>> GetUserOwnerLocksAsync();

        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockInfoDto>> GetUserOwnerLocksAsync(System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Example: A6C55C07BFED9E08</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockToDeviceDto>> GetForClientAsync(string deviceId);

        /// <param name="deviceId">Example: A6C55C07BFED9E08</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockToDeviceDto>> GetForClientAsync(string deviceId, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Example: A6C55C07BFED9E08</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockToDeviceDto>> GetForDeviceAsync(string deviceId);

        /// <param name="deviceId">Example: A6C55C07BFED9E08</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<global::TalviRa.Api.Client.Contracts.LockToDeviceDto>> GetForDeviceAsync(string deviceId, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Example: A6C55C07BFED9E08</param>
        /// <param name="manufacturerId">Example: 9a2ec2e4-22d1-4aac-b875-fd1915c6f9b0</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockToDeviceDto> GetSingleForDeviceAsync(string deviceId, string manufacturerId);

        /// <param name="deviceId">Example: A6C55C07BFED9E08</param>
        /// <param name="manufacturerId">Example: 9a2ec2e4-22d1-4aac-b875-fd1915c6f9b0</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockToDeviceDto> GetSingleForDeviceAsync(string deviceId, string manufacturerId, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">The unique manufacturer device id number.</param>
        /// <returns>Succesfully changed lock name.</returns>
        System.Threading.Tasks.Task<FileResponse> UpdateNameAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.LockUpdateDto body);

        /// <param name="manufacturerId">The unique manufacturer device id number.</param>
        /// <returns>Succesfully changed lock name.</returns>
        System.Threading.Tasks.Task<FileResponse> UpdateNameAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.LockUpdateDto body, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">Required for registering new locks of some lock types. This must be 16 char long hex alphadecimal characters and should be read off the back of the lock.  For other lock types this value should be null and it will be read over Bluetooth.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockDto> RegisterAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.RegisterLockDto body);

        /// <param name="manufacturerId">Required for registering new locks of some lock types. This must be 16 char long hex alphadecimal characters and should be read off the back of the lock.  For other lock types this value should be null and it will be read over Bluetooth.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockDto> RegisterAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.RegisterLockDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>This method is a substitute for all other initiate messages. Depending on the lock type, call this with manufacturerId set to an empty string, to the mac address, or to the serial number found on the back.  A valid manufacturer id is an alphadecimal string of length 16. Documentation for BLE protocol in swagger page.</summary>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> StartSetupAsync(string manufacturerId, string deviceId);

        /// <summary>This method is a substitute for all other initiate messages. Depending on the lock type, call this with manufacturerId set to an empty string, to the mac address, or to the serial number found on the back.  A valid manufacturer id is an alphadecimal string of length 16. Documentation for BLE protocol in swagger page.</summary>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> StartSetupAsync(string manufacturerId, string deviceId, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">The unique hardware device identifier represested as an alphadecimal value.</param>
        /// <param name="sequenceNumber">Sequence number accorindg to protocol v1.</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockMessageDto> ActivateDeviceProtocolV1Async(string manufacturerId, string deviceId, int sequenceNumber);

        /// <param name="deviceId">The unique hardware device identifier represested as an alphadecimal value.</param>
        /// <param name="sequenceNumber">Sequence number accorindg to protocol v1.</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockMessageDto> ActivateDeviceProtocolV1Async(string manufacturerId, string deviceId, int sequenceNumber, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceId">Device id. Required for when using protocol version 2.0</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockMessageDto> ActivateDeviceProtocolV2Async(string manufacturerId, string deviceId, string encryptedChallengeResponse);

        /// <param name="deviceId">Device id. Required for when using protocol version 2.0</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.LockMessageDto> ActivateDeviceProtocolV2Async(string manufacturerId, string deviceId, string encryptedChallengeResponse, System.Threading.CancellationToken cancellationToken);

        /// <param name="deviceUUID">The unique device identifier</param>
        /// <param name="data">The data that we need to validate</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.MessageStatus> PostActivateDeviceAsync(string manufacturerId, string deviceUUID, string data);

        /// <param name="deviceUUID">The unique device identifier</param>
        /// <param name="data">The data that we need to validate</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.MessageStatus> PostActivateDeviceAsync(string manufacturerId, string deviceUUID, string data, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        System.Threading.Tasks.Task DeleteLockAsync(int id);

        /// <returns>OK</returns>
        System.Threading.Tasks.Task DeleteLockAsync(int id, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">The unique manufacturer device id number.</param>
        System.Threading.Tasks.Task<FileResponse> OperateLockAsync(string manufacturerId, LockOperation operation);

        /// <param name="manufacturerId">The unique manufacturer device id number.</param>
        System.Threading.Tasks.Task<FileResponse> OperateLockAsync(string manufacturerId, LockOperation operation, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface ILockEventApiClient : IApiBase
    {
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<FileResponse> PostAsync(string manufacturerId, PostLockEventDto postLockEventDto);

        /// <returns>OK</returns>
        System.Threading.Tasks.Task<FileResponse> PostAsync(string manufacturerId, PostLockEventDto postLockEventDto, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<HistoryDto>> GetLockEventsAsync(string manufacturerId, int? page);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<HistoryDto>> GetLockEventsAsync(string manufacturerId, int? page, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface ILockFirmwareApiClient : IApiBase
    {
        /// <param name="firmware">Example: [ { "type": 0, "version": "2.15.0", "checksum": "abBas" } ]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task SaveFirmwareAsync(string manufacturerId, string firmware);

        /// <param name="firmware">Example: [ { "type": 0, "version": "2.15.0", "checksum": "abBas" } ]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task SaveFirmwareAsync(string manufacturerId, string firmware, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">Required for registering new locks of some lock types. This must be 16 char long hex alphadecimal characters and should be read off the back of the lock.  For other lock types this value should be null and it will be read over Bluetooth.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<CheckFirmwareResponseDto> CheckFirmwareAsync(string manufacturerId, CheckFirmwareDto body);

        /// <param name="manufacturerId">Required for registering new locks of some lock types. This must be 16 char long hex alphadecimal characters and should be read off the back of the lock.  For other lock types this value should be null and it will be read over Bluetooth.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<CheckFirmwareResponseDto> CheckFirmwareAsync(string manufacturerId, CheckFirmwareDto body, System.Threading.CancellationToken cancellationToken);

        /// <param name="sequenceNumber">Sequence number accorindg to protocol v1.</param>
        /// <param name="updates">Example: [ { "type": 0, "checksum": "abBas" } ]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<LockMessageDto> ApplyFirmwareAsync(string manufacturerId, int? sequenceNumber, System.Collections.Generic.IEnumerable<FirmwareDto> updates);

        /// <param name="sequenceNumber">Sequence number accorindg to protocol v1.</param>
        /// <param name="updates">Example: [ { "type": 0, "checksum": "abBas" } ]</param>
        /// <returns>OK</returns>
        System.Threading.Tasks.Task<LockMessageDto> ApplyFirmwareAsync(string manufacturerId, int? sequenceNumber, System.Collections.Generic.IEnumerable<FirmwareDto> updates, System.Threading.CancellationToken cancellationToken);

        /// <param name="macAddress">The mac address of the lock to provision.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task StartHomeKitProvisionAsync(string manufacturerId, string macAddress);

        /// <param name="macAddress">The mac address of the lock to provision.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task StartHomeKitProvisionAsync(string manufacturerId, string macAddress, System.Threading.CancellationToken cancellationToken);

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface ILockMessageApiClient : IApiBase
    {
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.MessageDto> GetAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.FridayDeviceType? type);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.MessageDto> GetAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.FridayDeviceType? type, System.Threading.CancellationToken cancellationToken);

        /// <param name="data">For MessageProtocolV2 the message should be parsed to the BluetoothAdapter using the ParseMessageV2Async method instead.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.MessageStatus> PostAsync(string manufacturerId, string data);

        /// <param name="data">For MessageProtocolV2 the message should be parsed to the BluetoothAdapter using the ParseMessageV2Async method instead.</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.MessageStatus> PostAsync(string manufacturerId, string data, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> GetChallengeRequestAsync(string manufacturerId);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> GetChallengeRequestAsync(string manufacturerId, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> ProcessChallengeResponseAsync(string manufacturerId, string encryptedResponse);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> ProcessChallengeResponseAsync(string manufacturerId, string encryptedResponse, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">This is the LockId or ManufacturerId</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task RemoteOperationAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.LockOperation lockOperation);

        /// <param name="manufacturerId">This is the LockId or ManufacturerId</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task RemoteOperationAsync(string manufacturerId, global::TalviRa.Api.Client.Contracts.LockOperation lockOperation, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">This is the LockId or ManufacturerId</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> GenerateCurrentTimeMessageAsync(string manufacturerId, string encryptedMessageProtocolV2);

        /// <param name="manufacturerId">This is the LockId or ManufacturerId</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> GenerateCurrentTimeMessageAsync(string manufacturerId, string encryptedMessageProtocolV2, System.Threading.CancellationToken cancellationToken);

        /// <param name="manufacturerId">This is the LockId or ManufacturerId</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> GenerateLockStateMessageAsync(string manufacturerId, LockOperation lockOperation, string encryptedChallengeResponse);

        /// <param name="manufacturerId">This is the LockId or ManufacturerId</param>
        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> GenerateLockStateMessageAsync(string manufacturerId, LockOperation lockOperation, string encryptedChallengeResponse, System.Threading.CancellationToken cancellationToken);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.CommandResponseDto> ParseMessageAsync(string manufacturerId, string message);

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<global::TalviRa.Api.Client.Contracts.CommandResponseDto> ParseMessageAsync(string manufacturerId, string message, System.Threading.CancellationToken cancellationToken);

    }

}
