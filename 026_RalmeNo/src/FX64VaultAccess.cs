using System;

namespace RalmeNo
{
    /// <summary>
    /// Document-server login of a job: server, vault, and either Windows authentication or the
    /// user name and password (both stored encrypted with RallaRo).
    /// </summary>
    [Serializable]
    public class FX64VaultAccess
    {
        public string ServerAdress { get; set; } = "";
        public string Vault { get; set; } = "";
        public bool WindowsAuthentication { get; set; }
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
    }
}
