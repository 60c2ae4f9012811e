/*
 * Wraps a single user record in a property named data.
 */
using Newtonsoft.Json;

namespace Obsalin
{
    public class IndonetworkUser
    {
        public IndonetworkUserData data { get; set; }
    }
}
