namespace Selnotec.www.DatasInfo.DataLayer.DataClasses
{
    /// <summary>
    /// A row of the Users table.
    /// </summary>
    public class Users
    {
        public int UserType { get; set; }
        public string UserName { get; set; }
        public string UserPwd { get; set; }
        public string WebSourceUserName { get; set; }
    }
}
