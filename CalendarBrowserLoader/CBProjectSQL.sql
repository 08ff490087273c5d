CREATE DATABASE [CBProjectSQL]
GO
USE [CBProjectSQL]
GO
CREATE TABLE [dbo].[tblProject] (
	[ProjectID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ProjectName] [nvarchar](255) NULL,
	[ProjectColor] [nvarchar](255) NULL
)
GO
