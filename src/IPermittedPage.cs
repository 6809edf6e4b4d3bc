/*
 * Pages name their required permission; a delegate supplies the user's permission list.
 */
namespace Utils.UIPermission
{
    public interface IPermittedPage
    {
        string PermissionName { get; }
    }
    public delegate string[] QueryPermissionsEventHandler();
}
