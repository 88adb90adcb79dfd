-- CRM database: the CRM servers shown in "Link" and the customers found by tax code.
CREATE TABLE "CRMServer" (
    "CRMServerId" uuid PRIMARY KEY,
    "ManagerSite" text,
    "ConnectionString" text
);

CREATE TABLE "CRMCustomer" (
    "CRMCustomerId" uuid PRIMARY KEY,
    "TaxCode" text,
    "NameCustomer" text,
    "LegalRepresentative" text,
    "AddressTax" text,
    "DownloadPermision" boolean,
    "DownloadAmount" integer
);
