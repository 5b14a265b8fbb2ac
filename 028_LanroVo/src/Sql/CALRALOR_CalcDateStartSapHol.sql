CREATE PROCEDURE CALRALOR_CalcDateStartSapHol
    @DueDate datetime,
    @Days int
AS
-- The start date for something due on @DueDate that takes @Days days: @Days days earlier,
-- and earlier again by the company holidays, OADM.HldCode in HLD1, that fall in between.
SELECT date(julianday(S.StartDate) - IFNULL((SELECT SUM(max(0, min(julianday(HLD1.EndDate), julianday(@DueDate)) - max(julianday(HLD1.StrDate), julianday(S.StartDate)) + 1))
                                             FROM HLD1 INNER JOIN OADM ON OADM.HldCode = HLD1.HldCode), 0)) AS StartDate
FROM (SELECT date(julianday(@DueDate) - @Days) AS StartDate) S;
