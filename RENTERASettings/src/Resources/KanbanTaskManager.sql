CREATE DATABASE [KanbanSQL]
GO
USE [KanbanSQL]
GO
CREATE TABLE [dbo].[tblResponsible]([ResponsibleID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] [nvarchar](255) NULL, [Email] [nvarchar](255) NULL, [ModifiedDate] [datetime] NULL, [IsDeleted] [bit] NOT NULL DEFAULT 0, [ColorCode] [nvarchar](255) NULL, [blnHide] [bit] NOT NULL DEFAULT 0)
GO
CREATE TABLE [dbo].[tblPhases]([PhaseID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [PhaseCaption] [nvarchar](255) NULL, [PhaseDesc] [ntext] NULL, [ModifiedDate] [datetime] NULL, [IsDeleted] [bit] NOT NULL DEFAULT 0, [Sequence] [int] NULL, [blnHide] [bit] NOT NULL DEFAULT 0, [blnPhaseDeleteTo] [bit] NOT NULL DEFAULT 0)
GO
CREATE TABLE [dbo].[tblProjects]([ProjectID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [ProjectName] [nvarchar](255) NULL, [ProjectDesc] [ntext] NULL, [StartDate] [datetime] NULL, [CompletedDate] [datetime] NULL, [ModifiedDate] [datetime] NULL, [IsDeleted] [bit] NOT NULL DEFAULT 0, [ColorCode] [nvarchar](255) NULL, [blnHide] [bit] NOT NULL DEFAULT 0)
GO
CREATE TABLE [dbo].[tblSettings]([Key] [nvarchar](255) NOT NULL PRIMARY KEY, [Value] [nvarchar](255) NULL)
GO
CREATE TABLE [dbo].[tblTasks]([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Subject] [nvarchar](255) NULL, [Assignto] [int] NULL, [StartDate] [datetime] NULL, [DueDate] [datetime] NULL, [ModifiedDate] [datetime] NULL, [TaskStatus] [int] NULL, [Priority] [int] NULL, [CompletedInPercent] [int] NULL, [DateCompleted] [datetime] NULL, [TotalworkInHrs] [int] NULL, [ActualworkInHrs] [int] NULL, [Completed] [int] NULL, [TaskDescription] [ntext] NULL, [IsDeleted] [bit] NOT NULL DEFAULT 0, [Createdby] [nvarchar](255) NULL, [LastModifiedBy] [nvarchar](255) NULL, [PhaseID] [int] NULL, [ProjectID] [int] NULL, [Sequence] [float] NULL)
GO
ALTER TABLE [dbo].[tblTasks] ADD CONSTRAINT [ForKeyResponsible] FOREIGN KEY([Assignto]) REFERENCES [dbo].[tblResponsible]([ResponsibleID])
GO
ALTER TABLE [dbo].[tblTasks] ADD CONSTRAINT [ForKeyPhase] FOREIGN KEY([PhaseID]) REFERENCES [dbo].[tblPhases]([PhaseID])
GO
ALTER TABLE [dbo].[tblTasks] ADD CONSTRAINT [ForKeyProject] FOREIGN KEY([ProjectID]) REFERENCES [dbo].[tblProjects]([ProjectID])
GO
