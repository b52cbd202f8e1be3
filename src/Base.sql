CREATE TABLE [Scanners] (
    Id int identity(1,1) primary key,
    Ip nvarchar(100),
    Type tinyint,
    Description nvarchar(100),
    Active bit
)
GO
CREATE TABLE [Parameters] (
    Id int identity(1,1) primary key,
    Name nvarchar(100),
    Value nvarchar(2000)
)
GO
CREATE TABLE [Employees] (
    Id int identity(1,1) primary key,
    Name nvarchar(100),
    Surname nvarchar(100),
    Number nvarchar(50),
    [Group] int,
    Office nvarchar(100),
    InfoMain nvarchar(1000),
    InfoAddon nvarchar(1000),
    Exempt bit,
    Photo image
)
GO
CREATE TABLE [Events] (
    Id int identity(1,1) primary key,
    DateTime datetime,
    CardNumber bigint,
    Type tinyint,
    Employee int,
    Scanner int,
    CorDateTime int,
    CorType smallint,
    CorUser int,
    Status tinyint
)
GO
CREATE TABLE [AccessControlEvents] (
    Id int identity(1,1) primary key,
    DateTime datetime,
    Type tinyint,
    CardNumber bigint,
    Employee int,
    Scanner int,
    ScannerItem int,
    State smallint,
    Authorize smallint
)
GO
CREATE TABLE [Groups] (
    Id int identity(1,1) primary key,
    Name nvarchar(100)
)
GO
CREATE TABLE [Cameras] (
    Id int identity(1,1) primary key,
    Url nvarchar(500),
    Description nvarchar(100),
    Active bit,
    X int,
    Y int,
    Size int
)
GO
CREATE TABLE [ScannerItems] (
    Id int identity(1,1) primary key,
    Scanner int,
    Reader int,
    Description nvarchar(100),
    Device int,
    ModeKD int,
    ModeRCP1 int,
    ModeRCP2 int,
    ModeOutside bit,
    Camera int,
    DoorExpert bit,
    Parameters nvarchar(200),
    TimeZone1 nvarchar(200),
    TimeZone2 nvarchar(200),
    TimeZone3 nvarchar(200),
    TimeZone4 nvarchar(200),
    TimeZone5 nvarchar(200),
    TimeZone6 nvarchar(200),
    TimeZone7 nvarchar(200)
)
GO
CREATE TABLE [Cards] (
    Id int identity(1,1) primary key,
    Number bigint,
    NumberShort bigint,
    VirtualNumber nvarchar(50),
    Code nvarchar(50),
    Employee int
)
GO
CREATE TABLE [AccessControl] (
    Id int identity(1,1) primary key,
    Card int,
    Scanner int,
    Reader1 nvarchar(50),
    Reader2 nvarchar(50),
    Reader3 nvarchar(50),
    Reader4 nvarchar(50),
    Reader5 nvarchar(50),
    Reader6 nvarchar(50)
)
GO
CREATE TABLE [TimeZones] (
    Id int identity(1,1) primary key,
    Name nvarchar(50),
    Code nvarchar(50),
    Zone1 nvarchar(200),
    Zone2 nvarchar(200),
    Zone3 nvarchar(200),
    Zone4 nvarchar(200),
    Zone5 nvarchar(200),
    Zone6 nvarchar(200),
    Zone7 nvarchar(200)
)
GO
CREATE TABLE [Licences] (
    Id int identity(1,1) primary key,
    Licence nvarchar(2000)
)
GO
