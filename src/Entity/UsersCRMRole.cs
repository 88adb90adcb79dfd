/*
 * Holds one role inside an Application; its UsersCRMCustomers set pairs with
 * UsersCRMCustomer.UsersCRMRoles.
 */
using System;
using System.Collections.Generic;

namespace DownloadCALVENIXInvoices.Entity
{
    public class UsersCRMRole
    {
        public UsersCRMRole()
        {
            // An empty set lets a new role take customers without a null check.
            this.UsersCRMCustomers = new HashSet<UsersCRMCustomer>();
        }
        public Guid ApplicationId { get; set; }
        public Guid RoleId { get; set; }
        public string RoleName { get; set; }
        public string Description { get; set; }
        public System.DateTime CreateDate { get; set; }
        public virtual Application Application { get; set; }
        public virtual ICollection<UsersCRMCustomer> UsersCRMCustomers { get; set; }
    }
}
