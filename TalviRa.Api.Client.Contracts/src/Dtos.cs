namespace TalviRa.Api.Client.Contracts
{
    // The DTOs that ApiClients.cs and OrganizationApiClients.cs name; no caller reads a member of them.
    public partial class AccessMatrixDto { }
    public partial class AccessIdDto { }
    public partial class HistoryResponseDto { }
    public partial class InviteDto { }
    public partial class LockDto { }
    public partial class LockInfoDto { }
    public partial class LockToDeviceDto { }
    public partial class LockUpdateDto { }
    public partial class RegisterLockDto { }
    public partial class LockMessageDto { }
    public partial class PostLockEventDto { }
    public partial class HistoryDto { }
    public partial class CheckFirmwareDto { }
    public partial class CheckFirmwareResponseDto { }
    public partial class FirmwareDto { }
    public partial class MessageDto { }
    public partial class CommandResponseDto { }
    public partial class MembershipDto { }
    public partial class MountedOnDto { }
    public partial class MountedOnIdDto { }
    public partial class MountingPointDto { }
    public partial class OrganizationUnitDto { }
    public partial class OrganizationUnitCreateDto { }
    public partial class SegmentDto { }
    public partial class UserDto { }
}
