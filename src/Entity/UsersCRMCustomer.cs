/*
 * Holds one customer account: tax and contact details, a parallel set of delegate details, login
 * and lockout state, menu switches, and links to an Application, a UsersCRMProfile and a set of
 * UsersCRMRole entries. UsersCRMRole carries a matching UsersCRMCustomers collection, so customers
 * and roles link many-to-many, while UsersCRMProfile shares the UserCustomerId key and points back
 * through its UsersCRMCustomer property. Most fields are nullable and arrive unset on a new
 * instance.
 */
using System;
using System.Collections.Generic;

namespace DownloadCALVENIXInvoices.Entity
{
    public class UsersCRMCustomer
    {
        /// <summary>
        /// Starting with an empty set lets code add roles to a new customer without a null check; a
        /// loaded row may replace the set.
        /// </summary>
        public UsersCRMCustomer()
        {
            this.UsersCRMRoles = new HashSet<UsersCRMRole>();
        }

        public Guid UserCustomerId { get; set; }
        /// <summary>
        /// Null leaves the customer without a parent or application link.
        /// </summary>
        public Nullable<System.Guid> ParentCustomerId { get; set; }
        public Nullable<System.Guid> ApplicationId { get; set; }
        public string UserName { get; set; }
        public string FirstLastName { get; set; }
        public string NameCustomer { get; set; }
        public string TaxCode { get; set; }
        public string TaxAuthorities { get; set; }
        public string TaxCodeAuthorities { get; set; }
        public string CatetgorySites { get; set; }
        public string AddressTax { get; set; }
        public string InvoiceIssueNumber { get; set; }
        public string CityProvince { get; set; }
        public string LegalRepresentative { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string Website { get; set; }
        public string BankName { get; set; }
        public string AccountBank { get; set; }
        public string InfoOther1 { get; set; }
        public string InfoOther2 { get; set; }
        public string InfoOther3 { get; set; }
        public string InfoOther4 { get; set; }
        /// <summary>
        /// The Delegate fields are separate strings from the customer's own tax and contact fields,
        /// and each may be null on its own.
        /// </summary>
        public string DelegateNameCustomer { get; set; }
        public string DelegateTaxCode { get; set; }
        public string DelegateAddress { get; set; }
        public string DelegatePhone { get; set; }
        public string DelegateEmail { get; set; }
        public string DelegateFax { get; set; }
        public string DelegateWebsite { get; set; }
        public string DelegateBankName { get; set; }
        public string DelegateAccountBank { get; set; }
        public string DelegateOther1 { get; set; }
        public string DelegateOther2 { get; set; }
        public string URLSite { get; set; }
        /// <summary>
        /// These flags have three states; reading .Value on null throws InvalidOperationException,
        /// so test with == true or GetValueOrDefault.
        /// </summary>
        public Nullable<bool> IsHoldDate { get; set; }
        public Nullable<bool> IsHoldNumber { get; set; }
        public string Notification { get; set; }
        public Nullable<bool> ActiveNotification { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// IsApproved, PasswordFailuresSinceLastSuccess and IsLockedOut are not nullable, so a new
        /// instance starts with false, 0 and false.
        /// </summary>
        public bool IsApproved { get; set; }
        public int PasswordFailuresSinceLastSuccess { get; set; }
        public bool IsLockedOut { get; set; }
        public Nullable<bool> IsOnline { get; set; }
        /// <summary>
        /// Null in these timestamps means no value was stored, so date arithmetic on them needs a
        /// null check first.
        /// </summary>
        public Nullable<System.DateTime> LastPasswordFailureDate { get; set; }
        public Nullable<System.DateTime> LastActivityDate { get; set; }
        public Nullable<System.DateTime> LastLockoutDate { get; set; }
        public Nullable<System.DateTime> LastLoginDate { get; set; }
        public Nullable<System.DateTime> CreateDate { get; set; }
        public Nullable<System.DateTime> LastPasswordChangedDate { get; set; }
        public Nullable<System.Guid> ResetToken { get; set; }
        public Nullable<System.DateTime> VerificationExpirationDate { get; set; }
        public string Comment { get; set; }
        public Nullable<bool> Active { get; set; }
        public Nullable<System.DateTime> Datetime { get; set; }
        /// <summary>
        /// The menu switches are nullable too, so null needs its own handling apart from false.
        /// </summary>
        public Nullable<bool> MenuInvoiceGTGTs { get; set; }
        public Nullable<bool> MenuInvoiceGTGTOne { get; set; }
        public Nullable<bool> MenuInvoicePharmacy { get; set; }
        public Nullable<bool> MenuInvoiceSales { get; set; }
        public Nullable<bool> MenuInvoiceSalesNoTaxs { get; set; }
        public Nullable<bool> MenuDeliveryNotes { get; set; }
        public Nullable<bool> MenuDeliveryNoteAgencys { get; set; }
        public string ApiKey { get; set; }
        /// <summary>
        /// Navigation links to related rows; they are null or empty until set or loaded.
        /// </summary>
        public virtual Application Application { get; set; }
        public virtual UsersCRMProfile UsersCRMProfile { get; set; }
        public virtual ICollection<UsersCRMRole> UsersCRMRoles { get; set; }
    }
}
