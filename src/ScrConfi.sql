CREATE TABLE [ScrConfi] (
	[ScrConId] smallint NOT NULL,
	[ScrEspId] int NOT NULL,
	[ScrFunId] int NOT NULL,
	[ScrCamCant] nvarchar(40) NULL,
	[ScrCamImpo] nvarchar(40) NULL,
	PRIMARY KEY ([ScrConId], [ScrEspId], [ScrFunId])
);
