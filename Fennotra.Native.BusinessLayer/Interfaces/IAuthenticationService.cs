/*
 * Declares the authentication calls: one checks a user's credentials and one looks up server
 * settings for an account code.
 */
using Fennotra.Native.BusinessLayer.Models;
using System.Threading.Tasks;

namespace Fennotra.Native.BusinessLayer.Interfaces
{
    public interface IAuthenticationService
    {
        Task<UserInformationBase> AuthenticateAsync(User user);
        Task<RetrieveRootUrlResponse> RetrieveRootUrlAsync(string accountCode);
    }
}
