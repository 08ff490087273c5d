CREATE DATABASE [CBSQL]
GO
USE [CBSQL]
GO
CREATE TABLE [dbo].[tblAppointments] (
	[intAppID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[strLocation] [nvarchar](255) NULL,
	[strSubject] [nvarchar](255) NULL,
	[dteStartDate] [datetime] NULL,
	[intHours] [smallint] NULL,
	[strProject] [nvarchar](255) NULL,
	[strBookedBy] [nvarchar](255) NULL,
	[curRate] [money] NULL,
	[curRate2] [money] NULL,
	[curOrdersRate] [money] NULL,
	[strMonthName] [nvarchar](255) NULL,
	[strWeekdayName] [nvarchar](255) NULL,
	[strBody] [nvarchar](max) NULL
)
GO
CREATE TABLE [dbo].[tblOrders] (
	[intOrderID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[intAppID] [int] NULL,
	[strOrderItem] [nvarchar](255) NULL,
	[numOrderedItems] [int] NULL,
	[curRate] [money] NULL
)
GO
