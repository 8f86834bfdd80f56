-- stubs/：成员、角色与Profile的表和初始用户，代替SQL Server的aspnet_*表；创建数据库时接在App_Data/TuanStu.sql之后执行
CREATE TABLE Users (UserName TEXT PRIMARY KEY COLLATE NOCASE, CreationDate DATETIME NOT NULL, LastActivityDate DATETIME NOT NULL);
CREATE TABLE Roles (RoleName TEXT PRIMARY KEY COLLATE NOCASE);
CREATE TABLE UsersInRoles (UserName TEXT NOT NULL COLLATE NOCASE, RoleName TEXT NOT NULL COLLATE NOCASE, PRIMARY KEY (UserName, RoleName));
CREATE TABLE Profiles (UserName TEXT NOT NULL COLLATE NOCASE, PropertyName TEXT NOT NULL, PropertyValue TEXT NOT NULL, PRIMARY KEY (UserName, PropertyName));

INSERT INTO Users SELECT column1, '2026-01-01 00:00:00', '2026-01-01 00:00:00' FROM (VALUES ('admin'), ('manager1'), ('manager2'), ('manager3'), ('student1'), ('student2'));
INSERT INTO Roles VALUES ('Admin'), ('ShopManager');
INSERT INTO UsersInRoles VALUES ('admin', 'Admin'), ('manager1', 'ShopManager'), ('manager2', 'ShopManager'), ('manager3', 'ShopManager');
INSERT INTO Profiles SELECT UserName, 'UserId', rowid FROM Users;
