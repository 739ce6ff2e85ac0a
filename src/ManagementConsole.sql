-- The ManagementConsole database: one table per entity that the loader saves, one column per
-- scalar property, and the link table of CacheInstance.DeployedApplicationInfosIds.
CREATE TABLE EventReport (
    Id bigserial PRIMARY KEY,
    Message text NOT NULL,
    Type text NOT NULL,
    SourceNodeUniqueId text NOT NULL,
    Timestamp timestamp NOT NULL
);

CREATE TABLE DeployedApplicationInfo (
    Id bigserial PRIMARY KEY,
    PortalId text NOT NULL,
    ClusterId text NOT NULL,
    NodeId text NOT NULL,
    ApplicationUrl text NOT NULL,
    IsFrontEndApplication boolean NOT NULL,
    CacheInstanceApplication text
);

CREATE TABLE CacheInstance (
    Id bigserial PRIMARY KEY,
    FullName text NOT NULL,
    FriendlyName text NOT NULL
);

CREATE TABLE CacheInstanceDeployedApplicationInfo (
    CacheInstanceId bigint NOT NULL REFERENCES CacheInstance (Id),
    DeployedApplicationInfoId bigint NOT NULL REFERENCES DeployedApplicationInfo (Id)
);
