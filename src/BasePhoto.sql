CREATE TABLE [Events] (
    Id int identity(1,1) primary key,
    DateTime datetime,
    CardNumber bigint,
    Employee int,
    Scanner int,
    ScannerItem int,
    Photo image
)
GO
