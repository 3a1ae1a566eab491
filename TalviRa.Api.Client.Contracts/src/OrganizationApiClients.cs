namespace TalviRa.Api.Client.Contracts
{
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public interface IMembershipApiClient
    {
        /// <summary>Gets a membership</summary>
        /// <param name="userId">The user id of the membership</param>
        /// <param name="organizationId">The organization ID of the membership</param>
        System.Threading.Tasks.Task<MembershipDto> GetAsync(int userId, int organizationId);
        
        /// <summary>Gets a membership</summary>
        /// <param name="userId">The user id of the membership</param>
        /// <param name="organizationId">The organization ID of the membership</param>
        System.Threading.Tasks.Task<MembershipDto> GetAsync(int userId, int organizationId, System.Threading.CancellationToken cancellationToken);
        
        /// <summary>Deletes a membership</summary>
        /// <param name="userId">The user id of the membership</param>
        /// <param name="organizationId">The organization id of the membership</param>
        System.Threading.Tasks.Task DeleteAsync(int userId, int organizationId);
        
        /// <summary>Deletes a membership</summary>
        /// <param name="userId">The user id of the membership</param>
        /// <param name="organizationId">The organization id of the membership</param>
        System.Threading.Tasks.Task DeleteAsync(int userId, int organizationId, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<MembershipDto> CreateAsync(int userId, int organizationId);
        
        System.Threading.Tasks.Task<MembershipDto> CreateAsync(int userId, int organizationId, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public interface IMountedOnApiClient : TalviRa.Api.Client.Contracts.IApiBase
    {
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<MountedOnDto>> GetAsync();
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<MountedOnDto>> GetAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> DeleteAsync(System.Collections.Generic.IEnumerable<MountedOnIdDto> mountedOns);
        
        System.Threading.Tasks.Task<FileResponse> DeleteAsync(System.Collections.Generic.IEnumerable<MountedOnIdDto> mountedOns, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> PutAsync(MountedOnIdDto mountedOn);
        
        System.Threading.Tasks.Task<FileResponse> PutAsync(MountedOnIdDto mountedOn, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public interface IMountingPointApiClient : TalviRa.Api.Client.Contracts.IApiBase
    {
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<MountingPointDto>> GetMountingPointsAsync();
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<MountingPointDto>> GetMountingPointsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> PutMountingPointAsync(MountingPointDto mountingPointDto);
        
        System.Threading.Tasks.Task<FileResponse> PutMountingPointAsync(MountingPointDto mountingPointDto, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public interface IOrganizationApiClient
    {
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<OrganizationUnitDto>> GetOrganizationUnitAllAsync(string query, int? page);
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<OrganizationUnitDto>> GetOrganizationUnitAllAsync(string query, int? page, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<OrganizationUnitDto> PostOrganizationUnitAsync(OrganizationUnitCreateDto organizationUnit);
        
        System.Threading.Tasks.Task<OrganizationUnitDto> PostOrganizationUnitAsync(OrganizationUnitCreateDto organizationUnit, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<OrganizationUnitDto> GetOrganizationUnitAsync(int id);
        
        System.Threading.Tasks.Task<OrganizationUnitDto> GetOrganizationUnitAsync(int id, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> UpdateOrganizationUnitAsync(int id, OrganizationUnitCreateDto organizationUnit);
        
        System.Threading.Tasks.Task<FileResponse> UpdateOrganizationUnitAsync(int id, OrganizationUnitCreateDto organizationUnit, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<OrganizationUnitDto> DeleteOrganizationUnitAsync(int id);
        
        System.Threading.Tasks.Task<OrganizationUnitDto> DeleteOrganizationUnitAsync(int id, System.Threading.CancellationToken cancellationToken);
        
        /// <summary>Adds a user as a member of the defined organization</summary>
        System.Threading.Tasks.Task AddMemberAsync(int orgId, int userId);
        
        /// <summary>Adds a user as a member of the defined organization</summary>
        System.Threading.Tasks.Task AddMemberAsync(int orgId, int userId, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public interface ISegmentApiClient : TalviRa.Api.Client.Contracts.IApiBase
    {
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<SegmentDto>> GetSegmentsAsync();
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<SegmentDto>> GetSegmentsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<SegmentDto> PostSegmentAsync(SegmentCreateDto segment);
        
        System.Threading.Tasks.Task<SegmentDto> PostSegmentAsync(SegmentCreateDto segment, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<SegmentDto>> GetTreeAsync();
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<SegmentDto>> GetTreeAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<SegmentDto> GetSegmentAsync(int id);
        
        System.Threading.Tasks.Task<SegmentDto> GetSegmentAsync(int id, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> UpdateSegmentAsync(int id, SegmentCreateDto segment);
        
        System.Threading.Tasks.Task<FileResponse> UpdateSegmentAsync(int id, SegmentCreateDto segment, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<SegmentDto> DeleteSegmentAsync(int id);
        
        System.Threading.Tasks.Task<SegmentDto> DeleteSegmentAsync(int id, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
    public interface IUserApiClient : TalviRa.Api.Client.Contracts.IApiBase
    {
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<UserDto>> GetUsersAsync(string searchString);
        
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<UserDto>> GetUsersAsync(string searchString, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<UserDto> GetUserAsync(int id);
        
        System.Threading.Tasks.Task<UserDto> GetUserAsync(int id, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task UpdateUserAsync(int id, UserDto user);
        
        System.Threading.Tasks.Task UpdateUserAsync(int id, UserDto user, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<UserDto> GetAccountAsync();
        
        System.Threading.Tasks.Task<UserDto> GetAccountAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<UpdateAccountResponseDto> UpdateAccountAsync(UserDto updatedUserDto);
        
        System.Threading.Tasks.Task<UpdateAccountResponseDto> UpdateAccountAsync(UserDto updatedUserDto, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> InviteUserToProjectAsync(string email);
        
        System.Threading.Tasks.Task<FileResponse> InviteUserToProjectAsync(string email, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<FileResponse> RemoveUserFromProjectAsync(int id);
        
        System.Threading.Tasks.Task<FileResponse> RemoveUserFromProjectAsync(int id, System.Threading.CancellationToken cancellationToken);
    }
}
