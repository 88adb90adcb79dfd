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

-- The CRM server of this machine, whose invoice database is "invoices".
INSERT INTO "CRMServer" VALUES ('00000000-0000-0000-0000-000000000001', 'localhost', 'Server=127.0.0.1;Database=invoices;User Id=invoices;Password=invoices');
