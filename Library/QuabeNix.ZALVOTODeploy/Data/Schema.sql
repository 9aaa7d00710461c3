-- The ZALVOTO Deploy database: only the tables and columns that the programs use.
create table Settings
(
    Name text primary key collate nocase,
    Value text
);

create table Credentials
(
    UserName text primary key collate nocase,
    Password text,
    IsDefault integer not null default 0
);

create table Packages
(
    PackageId integer primary key,
    Path text not null,
    PackageDefinitionId integer not null,
    RunAsLocalSystem integer,
    Description text
);

create table Folders
(
    Path text primary key collate nocase
);

create table PackageDefinitions
(
    PackageDefinitionId integer primary key,
    Timeout integer,
    CopyMode text,
    RunAsLocalSystem integer,
    OfflineUsePing integer,
    OfflineTryWol integer,
    RetryEnabled integer,
    RetryMaxTries integer
);

create table PackageSteps
(
    PackageDefinitionId integer not null,
    StepNumber integer not null,
    Type text not null,
    Title text,
    IsEnabled integer not null default 1,
    ErrorMode text not null default 'StopProcess',
    InstallFile text,
    Parameters text,
    SuccessCodes text,
    Text text,
    Files text,
    Destination text,
    Conditions text,
    IsPreStep integer not null default 0,
    IsPostStep integer not null default 0,
    NestedPackageId integer,
    primary key (PackageDefinitionId, StepNumber)
);

create table Schedules
(
    ScheduleId integer primary key,
    PackageId integer not null,
    Start text not null,
    Interval integer,
    LastError text,
    Name text,
    IsEnabled integer not null default 1
);

-- Each change that a program makes to a Schedules row, for the service to publish (Schedule.PublishChanges).
create table ScheduleChanges
(
    ChangeId integer primary key autoincrement,
    ScheduleId integer not null,
    Change text not null
);

create trigger ScheduleInserted after insert on Schedules begin insert into ScheduleChanges (ScheduleId, Change) values (new.ScheduleId, 'Inserted'); end;
create trigger ScheduleUpdated after update of PackageId, Start, Interval, Name, IsEnabled on Schedules begin insert into ScheduleChanges (ScheduleId, Change) values (new.ScheduleId, 'Updated'); end;
create trigger ScheduleDeleted after delete on Schedules begin insert into ScheduleChanges (ScheduleId, Change) values (old.ScheduleId, 'Deleted'); end;

-- The packages attached to a schedule, in the order in which the service deploys them; Schedules.PackageId is the first (0 for none).
create table SchedulePackages
(
    ScheduleId integer not null,
    PackageId integer not null,
    Position integer not null
);

create table ScheduleComputers
(
    ScheduleId integer not null,
    Name text not null collate nocase
);

create table Deployments
(
    DeploymentId integer primary key,
    PackageId integer not null,
    PackageDefinitionId integer not null,
    PackagePath text not null,
    ScheduleId integer,
    UserName text,
    RunAsLocalSystem integer,
    DeployConsole text,
    DeployConsoleUser text,
    InventoryScanProfileId integer,
    Status text not null,
    Created text not null,
    Prioritized text,
    Started text,
    Finished text
);

create table DeploymentComputers
(
    DeploymentComputerId integer primary key,
    DeploymentId integer not null,
    Name text not null collate nocase,
    Stage text not null,
    StartStep integer,
    StartStepNumber text,
    Error text,
    Started text,
    Ended text
);

create table DeploymentComputerSteps
(
    DeploymentComputerId integer not null,
    Number text not null,
    Title text,
    ReturnCode integer,
    Output text,
    Error text,
    Started text,
    Finished text,
    primary key (DeploymentComputerId, Number)
);

create table Filters
(
    Pattern text not null,
    IsExclusion integer not null
);

-- Offline computers that the service deploys to again: each try queues a new deployment of the package.
create table RetryQueueComputers
(
    RetryQueueComputerId integer primary key,
    Name text not null collate nocase,
    PackageId integer not null,
    DeploymentId integer not null,
    LastTry text not null,
    Tries integer not null,
    MaxTries integer not null
);

-- The notifications that a deployment can send when it ends, and the schedule reports (the console's notification definitions).
create table DetailReportDefinitions
(
    DetailReportDefinitionId integer primary key,
    Name text not null collate nocase,
    IsScheduleReport integer not null default 0
);

-- Named lists of target computers that deployments and schedules import or link to.
create table TargetLists
(
    TargetListId integer primary key,
    Name text not null collate nocase,
    Description text
);

create table TargetListComputers
(
    TargetListId integer not null,
    Name text not null collate nocase
);

-- The packages downloaded from the package library: the library package and version each was made from.
create table LibraryPackages
(
    PackageId integer primary key,
    LibraryPackageId integer not null,
    LibraryPackageVersionId integer not null,
    IsAutoDownload integer not null default 0
);
